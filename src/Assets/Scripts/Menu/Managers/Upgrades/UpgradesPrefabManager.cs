/*
 * Drives the two upgrade panels for the current car. Start finds the ChangingObjects_1 and
 * ChangingObjects_2 trees, caches each panel's covers, price and power texts, selection marker,
 * lock and button collider, and then calls InitializePrefab. InitializePrefab reads the car's
 * CarUpgrade from game status and uses its currentUpgrade stage and currentColor to show covers
 * for owned colors, set price texts or "Max", and toggle the locks. ActivateNextCollider then
 * enables only the button for the next purchasable step. Finally the panel records a per-car flag
 * in PlayerPrefs and sends an event the first time that flag is set.
 */
using UnityEngine;

public class UpgradesPrefabManager : MonoBehaviour {

    /// <summary>
    /// One cover per color, found by the child name Upgrade_i with i from 0 to Count - 1.
    /// </summary>
    private GameObject[] Upgrade1Cover = new GameObject[(int)Upgrade1Color.Count];
    private GameObject[] Upgrade2Cover = new GameObject[(int)Upgrade2Color.Count];

    private CarUpgrade carUpgrade;

    private TextMesh upgrade1Price;
    private TextMesh upgrade2Price;

    private GameObject selectedUpgrade1;
    private GameObject selectedUpgrade2;
    private TextMesh power1Text;
    private TextMesh power2Text;

    private GameObject lockUpgrade1;
    private GameObject lockUpgrade2;

    private Collider colliderUpgrade1;
    private Collider colliderUpgrade2;
    private UpgradeTexture upgradeTexture1;
    private UpgradeTexture upgradeTexture2;

    /// <summary>
    /// Localized coins word, appended after each price number.
    /// </summary>
    private string coinsString;

    void Start()
    {
        Transform carUpgrade1 = GameObject.Find("ChangingObjects_1").transform;

        for (int i = 0; i < (int)Upgrade1Color.Count; i++)
        {
            Upgrade1Cover[i] = carUpgrade1.FindChild("Upgrade_" + (i)).gameObject;
        }

        upgrade1Price = carUpgrade1.FindChild("PriceText").GetComponent<TextMesh>();
        power1Text = carUpgrade1.FindChild("PowerText").GetComponent<TextMesh>();
        power1Text.text = string.Empty;
        selectedUpgrade1 = carUpgrade1.FindChild("SelectedUpgrade").gameObject;
        colliderUpgrade1 = carUpgrade1.FindChild("UpgradeButton").collider;
        lockUpgrade1 = GameObject.Find("Upgrades_1_Locked");
        upgradeTexture1 = carUpgrade1.FindChild("UpgradeTexture").GetComponent<UpgradeTexture>();

        Transform carUpgrade2 = GameObject.Find("ChangingObjects_2").transform;

        for (int i = 0; i < (int)Upgrade2Color.Count; i++)
        {
            Upgrade2Cover[i] = carUpgrade2.FindChild("Upgrade_" + (i)).gameObject;
        }

        upgrade2Price = carUpgrade2.FindChild("PriceText").GetComponent<TextMesh>();
        power2Text = carUpgrade2.FindChild("PowerText").GetComponent<TextMesh>();
        power2Text.text = string.Empty;
        selectedUpgrade2 = carUpgrade2.FindChild("SelectedUpgrade").gameObject;
        colliderUpgrade2 = carUpgrade2.FindChild("UpgradeButton").collider;
        lockUpgrade2 = GameObject.Find("Upgrades_2_Locked");
        upgradeTexture2 = carUpgrade2.FindChild("UpgradeTexture").GetComponent<UpgradeTexture>();

        coinsString = GameManager.Instance.GetTextmanager().GetText(TextIds.coins_id.ToString());

        InitializePrefab(MenuCarTransformManager.currentTransform);
    }

    /// <summary>
    /// Shows only panel 1's marker; together with ActivateSelect2 and DeactivateSelect, at most one
    /// marker is visible.
    /// </summary>
    public void ActivateSelect1()
    {
        selectedUpgrade1.SetActive(true);
        selectedUpgrade2.SetActive(false);
    }
    public void ActivateSelect2()
    {
        selectedUpgrade1.SetActive(false);
        selectedUpgrade2.SetActive(true);
    }

    public void DeactivateSelect()
    {
        selectedUpgrade1.SetActive(false);
        selectedUpgrade2.SetActive(false);
    }

    void UpgradeImages(int currentCar)
    {
        upgradeTexture1.SetTexture(currentCar);
        upgradeTexture2.SetTexture(currentCar);
    }

    /// <summary>
    /// Also renames this object to the CarTransforms name of currentCar.
    /// </summary>
    public void InitializePrefab(int currentCar)
    {
        UpgradeImages(currentCar);
        gameObject.name = ((CarTransforms)currentCar).ToString();

        CarUpgrade carUpgrade = GameManager.Instance.GetGameStatus().GetCarUpgrade(currentCar);

        selectedUpgrade1.SetActive(false);
        selectedUpgrade2.SetActive(false);

        // BulletSteel stage: nothing in panel 1 is owned yet, so all covers are hidden, panel 2
        // stays locked and panel 1 shows the price of the next stage at the current color. A price
        // of -1 shows the localized free text instead.
        if (carUpgrade.currentUpgrade == (int)UpgradesTypes.BulletSteel)
        {
            lockUpgrade1.SetActive(false);
            lockUpgrade2.SetActive(true);

            for (int j = 0; j < Upgrade1Cover.Length; j++)
            {
                Upgrade1Cover[j].SetActive(false);
                Upgrade2Cover[j].SetActive(false);
            }

            //Apply price logic for the free upgrade here
            if (GameManager.Instance.GetGameStatus().getUpgradePrice(MenuCarTransformManager.currentTransform, carUpgrade.currentUpgrade + 1, carUpgrade.currentColor) == -1)
            {
                upgrade1Price.text = GameManager.Instance.GetTextmanager().GetText(TextIds.free_id.ToString());
            }
            else
            {
                upgrade1Price.text = GameManager.Instance.GetGameStatus().getUpgradePrice(MenuCarTransformManager.currentTransform, carUpgrade.currentUpgrade + 1, carUpgrade.currentColor).ToString()
                    + " " + coinsString;
            }

            power1Text.text = string.Empty;
        }

        if (carUpgrade.currentUpgrade == (int)UpgradesTypes.Steel)
        {
            lockUpgrade1.SetActive(false);
            lockUpgrade2.SetActive(true);

            for (int j = 0; j < Upgrade1Cover.Length; j++)
            {
                // Colors 0 through currentColor are owned and covered, e.g. currentColor 1 covers
                // 0 and 1 and prices color 2 at the current stage. The price is written only while
                // a next color exists.
                if (carUpgrade.currentColor >= j)
                {
                    Upgrade1Cover[j].SetActive(true); 
                    if (carUpgrade.currentColor < (Upgrade1Cover.Length - 1))
                        upgrade1Price.text = GameManager.Instance.GetGameStatus().getUpgradePrice(MenuCarTransformManager.currentTransform, carUpgrade.currentUpgrade, carUpgrade.currentColor + 1) + " " + coinsString;
                }
                else
                    Upgrade1Cover[j].SetActive(false);

                Upgrade2Cover[j].SetActive(false);
            }

            // Once panel 1's last color is owned, panel 2 unlocks with the price of the next
            // stage's first color, and panel 1 reads Max.
            if (carUpgrade.currentColor == (int)Upgrade1Color.Last)
            {
                lockUpgrade2.SetActive(false);
                upgrade2Price.text = GameManager.Instance.GetGameStatus().getUpgradePrice(MenuCarTransformManager.currentTransform, carUpgrade.currentUpgrade + 1, (int)Upgrade2Color.First)
                    + " " + coinsString;
                upgrade1Price.text = "Max";
            }
        }

        // BuletSteel stage: panel 1 is complete, so all its covers show with Max. Panel 2's covers
        // and price follow currentColor as in the Steel case.
        if (carUpgrade.currentUpgrade == (int)UpgradesTypes.BuletSteel)
        {
            lockUpgrade1.SetActive(false);
            lockUpgrade2.SetActive(false);

            for (int j = 0; j < Upgrade1Cover.Length; j++)
            {
                Upgrade1Cover[j].SetActive(true);
                upgrade1Price.text = "Max";

                if (carUpgrade.currentColor >= j)
                {
                    Upgrade2Cover[j].SetActive(true);
                    if (carUpgrade.currentColor < (Upgrade1Cover.Length - 1))
                        upgrade2Price.text = GameManager.Instance.GetGameStatus().getUpgradePrice(MenuCarTransformManager.currentTransform, carUpgrade.currentUpgrade, carUpgrade.currentColor + 1) + " " + coinsString;
                }
                else
                    Upgrade2Cover[j].SetActive(false);
            }

            if (carUpgrade.currentColor == (int)Upgrade2Color.Last)
            {
                upgrade2Price.text = "Max";
            }
        }

        ActivateNextCollider(carUpgrade.currentUpgrade, carUpgrade.currentColor);

		// Picks a PlayerPrefs key and event id from the car and the unlocked panels; panel 2
		// overrides panel 1 when both are open. String concatenation gives keys such as "First01"
		// for car 0 with panel 1 and "First02" with panel 2.
		string key = string.Empty;
		int gaID = 0;
		switch(currentCar)
		{
		case 0:
			if(!lockUpgrade1.activeInHierarchy)
			{
				key = "First" + currentCar + 1;
				gaID = 97;
			}

			if(!lockUpgrade2.activeInHierarchy)
			{
				key = "First" + currentCar + 2;
				gaID = 102;
			}
			break;
		case 1:
			if(!lockUpgrade1.activeInHierarchy)
			{
				key = "First" + currentCar + 1;
				gaID = 77;
			}
			
			if(!lockUpgrade2.activeInHierarchy)
			{
				key = "First" + currentCar + 2;
				gaID = 82;
			}
			break;
		case 2:
			if(!lockUpgrade1.activeInHierarchy)
			{
				key = "First" + currentCar + 1;
				gaID = 87;
			}
			
			if(!lockUpgrade2.activeInHierarchy)
			{
				key = "First" + currentCar + 2;
				gaID = 92;
			}
			break;	
		case 3:
			if(!lockUpgrade1.activeInHierarchy)
			{
				key = "First" + currentCar + 1;
				gaID = 107;
			}
			
			if(!lockUpgrade2.activeInHierarchy)
			{
				key = "First" + currentCar + 2;
				gaID = 112;
			}
			break;						
		}

		// The event is sent only the first time a key is seen, and the flag is saved before
		// sending.
		if(PlayerPrefs.GetInt(key, (int)State.False) == (int)State.False)
		{
			PlayerPrefs.SetInt(key, (int)State.True);
			PlayerPrefs.Save();
			GameManager.Instance.sendUmengEvent(gaID, string.Empty, string.Empty, string.Empty);
		}

    }

    /// <summary>
    /// Leaves the collider objects active but not clickable.
    /// </summary>
    public void DisableColliders()
    {
        colliderUpgrade1.enabled = false;
        colliderUpgrade2.enabled = false;
    }

    /// <summary>
    /// At most one collider ends enabled, and its object name carries the index of the next color.
    /// For example, Steel with currentColor 1 (below Last) enables panel 1's collider named
    /// UpgradeButton_2.
    /// </summary>
    void ActivateNextCollider(int currentUpgrade, int currentColor)
    {
        DisableColliders();
        colliderUpgrade1.gameObject.SetActive(true);
        colliderUpgrade2.gameObject.SetActive(true);

        if (currentUpgrade == (int)UpgradesTypes.BulletSteel)
        {
            colliderUpgrade1.enabled = true;
            colliderUpgrade1.name = "UpgradeButton_" + (int)Upgrade1Color.First;
        }

        if (currentUpgrade == (int)UpgradesTypes.Steel)
        {
            if (currentColor < (int)Upgrade1Color.Last)
            {
                colliderUpgrade1.enabled = true;
                colliderUpgrade1.name = "UpgradeButton_" + (currentColor + 1);
            }
            else
            {
                colliderUpgrade1.gameObject.SetActive(false);
                colliderUpgrade2.enabled = true;
                colliderUpgrade2.name = "UpgradeButton_" + (int)Upgrade1Color.First;
            }
        }

        if (currentUpgrade == (int)UpgradesTypes.BuletSteel)
        {
            colliderUpgrade1.gameObject.SetActive(false);
            if (currentColor < (int)Upgrade2Color.Last)
            {
                colliderUpgrade2.enabled = true;
                colliderUpgrade2.name = "UpgradeButton_" + (currentColor + 1);
            }
            else
            {
                colliderUpgrade2.gameObject.SetActive(false);
            }
        }
    }
}
