/*
 * Manages a skin selection grid of nine slots. Start looks up each Texture_i_ButtonHolder under
 * buttonHolder, caches its Cover, SkinButton and Selected children by name, and then applies the
 * current and available skins from GameManager. The other methods move the selection marker or
 * switch all skin button colliders on or off.
 */
using UnityEngine;

public class SkinsPrefabManager : MonoBehaviour {

    public Transform buttonHolder;

    /// <summary>
    /// Slot arrays are indexed by skin number 0 to 8. A slot without a matching child keeps null in
    /// that array.
    /// </summary>
    private GameObject[] skinsButtonHolder = new GameObject[9];
    private Collider[] buttonColliders = new Collider[9];
    private GameObject[] covers = new GameObject[9];
    private GameObject[] selected = new GameObject[9];

	void Start ()
    {
        for (int i = 0; i < covers.Length; i++)
        {
            skinsButtonHolder[i] = buttonHolder.FindChild("Texture_" + i + "_ButtonHolder").gameObject;
            for (int j = 0; j < skinsButtonHolder[i].transform.childCount; j++)
            {
                if (skinsButtonHolder[i].transform.GetChild(j).name == "Cover")
	                 covers[i] = skinsButtonHolder[i].transform.GetChild(j).gameObject;

                if (skinsButtonHolder[i].transform.GetChild(j).name.Contains("SkinButton"))
                    buttonColliders[i] = skinsButtonHolder[i].transform.GetChild(j).collider;

                if (skinsButtonHolder[i].transform.GetChild(j).name == "Selected")
                    selected[i] = skinsButtonHolder[i].transform.GetChild(j).gameObject;
            }
        }

        InitializeSkinsPrefab(GameManager.Instance.GetGameStatus().GetCurrentSkin(), GameManager.Instance.GetGameStatus().GetAvailableSkins());
	}

    /// <summary>
    /// Marks only the slot equal to currentSkin and shows a cover on each slot not marked
    /// Product.Bought, e.g. availableSkins[4] not Bought covers slot 4. availableSkins needs at
    /// least nine entries, and a currentSkin outside 0 to 8 marks no slot.
    /// </summary>
    public void InitializeSkinsPrefab(int currentSkin, int[] availableSkins)
    {
        for (int i = 0; i < covers.Length; i++)
        {
            if (i == currentSkin)
                selected[i].SetActive(true);
            else
                selected[i].SetActive(false);

            if (availableSkins[i] != (int)Product.Bought)
                covers[i].SetActive(true);
            else
                covers[i].SetActive(false);
        }
    }

    /// <summary>
    /// Moves only the Selected marker and leaves the covers as they are.
    /// </summary>
    public void ChangeCurrentSkin(int currentSkin)
    {
        for (int i = 0; i < covers.Length; i++)
        {
            if (i == currentSkin)
                selected[i].SetActive(true);
            else
                selected[i].SetActive(false);
        }
    }
    /// <summary>
    /// Enables or disables every slot's button collider at once.
    /// </summary>
    public void ChankeSkinButtonStates(bool state)
    {
        for (int i = 0; i < buttonColliders.Length; i++)
        {
            buttonColliders[i].enabled = state;
        }
    }
}
