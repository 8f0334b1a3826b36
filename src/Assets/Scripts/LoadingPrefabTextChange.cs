using UnityEngine;

/// <summary>
/// Change loading text of world loading scene to a random loading text
/// </summary>
public class LoadingPrefabTextChange : MonoBehaviour {

    // TextMesh of instructions text
    public TextMesh instructionsText;

    private void Start()
    {
        // Integer Random.Range excludes the upper bound, so keys run LoadingText1_id to
        // LoadingText6_id.
        int randomNumber = Random.Range(1, 7);
        Singleton<GameManager>.Instance.GetTextmanager().GetTextToMatchCollider("LoadingText" + randomNumber + "_id", instructionsText);
    }


    private void Update () 
    {
    }
}
