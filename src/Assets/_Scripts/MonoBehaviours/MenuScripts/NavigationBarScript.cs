/*
 * Keeps the menu navigation bar's text meshes in step with game state. Start finds the experience,
 * coins and truck-name meshes by scene object name and fills them through UpdateInterface.
 * ChangeInterfaceName runs a coroutine that waits for a PathText object, labels it, and then
 * either rewrites the truck-name slot for level-select screens or refreshes the whole bar. The
 * public methods need Start to have run first, since the cached meshes are null before it.
 */
using UnityEngine;
using System.Collections;

public class NavigationBarScript : MonoBehaviour {

    private TextMesh experienceText;
    private TextMesh coinsText;
    private TextMesh truckNameText;

    private TextMesh pathText;

	// Use this for initialization
	void Start () {

        experienceText = GameObject.Find("ExperienceText").GetComponent<TextMesh>();
        coinsText = GameObject.Find("CoinsText").GetComponent<TextMesh>();
        truckNameText = GameObject.Find("TruckNameText").GetComponent<TextMesh>();

        UpdateInterface();
	}

    public void UpdateInterface(bool changeTruckName = true)
    {
        if (changeTruckName)
            truckNameText.text = Singleton<GameManager>.Instance.GetTextmanager().GetText((CarTransforms)MenuCarTransformManager.currentTransform + "_id");

        experienceText.text = Singleton<GameManager>.Instance.GetGameStatus().GetTotalXP().ToString();

        coinsText.text = Singleton<GameManager>.Instance.GetGameStatus().GetTotalCoins().ToString();
    }

    public void ChangeInterfaceName(TextIds interfaceName, bool isLevelSelect = false)
    {
        StartCoroutine(ChangeInterfaceNameCorutine(interfaceName, isLevelSelect));
    }

    public void UpdatePath(string path)
    {
        // Writes the path into the truck-name mesh, not into pathText.
        truckNameText.text = path;
    }

    IEnumerator ChangeInterfaceNameCorutine(TextIds interfaceName, bool isLevelSelect)
    {
        if (pathText == null)
        {
            while (GameObject.Find("PathText") == null)
            {
                yield return null;
            }

            pathText = GameObject.Find("PathText").GetComponent<TextMesh>();
        }

        Singleton<GameManager>.Instance.GetTextmanager().GetTextToMatchCollider(interfaceName.ToString(), pathText);
        
        if (isLevelSelect)
        {
            if (interfaceName == TextIds.shop_id)
            {
                Singleton<GameManager>.Instance.GetTextmanager().GetTextToMatchCollider("purchase_removes_ads", truckNameText);
            }
            else
            {
                truckNameText.text = string.Empty;
            }
        }
        else
        {
            UpdateInterface();
        }
        
    }
}
