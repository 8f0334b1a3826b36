/*
 * Draws an immediate-mode grid of buttons that load ground scenes by name. The screen is split
 * into seven columns and ten rows, and each column holds one family of scene names. A press passes
 * the built name to the asset loader. Scene names are built as a prefix plus an index, so a
 * button's label and the scene it loads follow the same pattern.
 */
using UnityEngine;

public class LoadLevels : MonoBehaviour
{
    #region Mono Behaviour StateMachine

    /// <summary>
    /// Use this for initialization.
    /// </summary>
    private void Start()
    {

    }

    /// <summary>
    /// Update is called once per frame.
    /// </summary>
    private void Update()
    {

    }

    /// <summary>
    /// Renders the GUI.
    /// </summary>
    private void OnGUI()
    {
        // The integer division happens before the conversion to float. On a 1280x720 screen a
        // column is 182 pixels and a row is 72, and the leftover width stays empty.
        float addX = Screen.width / 7;
        float addY = Screen.height / 10;
        // Each loop fills one column from top to bottom, with row i placed at y = i * addY.
        for (int i = 0; i < 10; i++)
        {
            if (GUI.Button(new Rect(0 * addX, i * addY, addX, addY), "GroundDesert " + i))
            {
                // The index is appended after a literal 0, giving GroundDesert_00 through
                // GroundDesert_09.
                Singleton<GameManager>.Instance.GetAssetLoader().LoadNewScene("GroundDesert_0" + i, true, LoadingDirection.Default);
            }
        }

        // This column has only eight rows, so it ends at GroundDesert_17.
        for (int i = 0; i < 8; i++)
        {
            if (GUI.Button(new Rect(1 * addX, i * addY, addX, addY), "GroundDesert 1" + i))
            {
                // Appending i to a prefix ending in 1 gives the two-digit names GroundDesert_10
                // through GroundDesert_17.
                Singleton<GameManager>.Instance.GetAssetLoader().LoadNewScene("GroundDesert_1" + i, true, LoadingDirection.Default);
            }
        }

        for (int i = 0; i < 10; i++)
        {
            if (GUI.Button(new Rect(2 * addX, i * addY, addX, addY), "GroundForest " + i))
            {
                Singleton<GameManager>.Instance.GetAssetLoader().LoadNewScene("GroundForest_0" + i, true, LoadingDirection.Default);
            }
        }

        for (int i = 0; i < 10; i++)
        {
            if (GUI.Button(new Rect(3 * addX, i * addY, addX, addY), "GroundForest 1" + i))
            {
                Singleton<GameManager>.Instance.GetAssetLoader().LoadNewScene("GroundForest_1" + i, true, LoadingDirection.Default);
            }
        }

        for (int i = 0; i < 10; i++)
        {
            if (GUI.Button(new Rect(4 * addX, i * addY, addX, addY), "GroundVulcan " + i))
            {
                Singleton<GameManager>.Instance.GetAssetLoader().LoadNewScene("GroundVulcan_0" + i, true, LoadingDirection.Default);
            }
        }

        for (int i = 0; i < 10; i++)
        {
            if (GUI.Button(new Rect(5 * addX, i * addY, addX, addY), "GroundVulcan 1" + i))
            {
                Singleton<GameManager>.Instance.GetAssetLoader().LoadNewScene("GroundVulcan_1" + i, true, LoadingDirection.Default);
            }
        }

        // The last column holds single buttons in rows 0, 2, 3 and 4, so row 1 stays empty.
        if (GUI.Button(new Rect(6 * addX, 0 * addY, addX, addY), "GroundVulcan 20"))
        {
            Singleton<GameManager>.Instance.GetAssetLoader().LoadNewScene("GroundVulcan_20", true, LoadingDirection.Default);
        }

        if (GUI.Button(new Rect(6 * addX, 2 * addY, addX, addY), "GroundForest 20"))
        {
            Singleton<GameManager>.Instance.GetAssetLoader().LoadNewScene("GroundForest_20", true, LoadingDirection.Default);
        }

        if (GUI.Button(new Rect(6 * addX, 3 * addY, addX, addY), "GroundForest 21"))
        {
            Singleton<GameManager>.Instance.GetAssetLoader().LoadNewScene("GroundForest_21", true, LoadingDirection.Default);
        }

        if (GUI.Button(new Rect(6 * addX, 4 * addY, addX, addY), "GroundForest 22"))
        {
            Singleton<GameManager>.Instance.GetAssetLoader().LoadNewScene("GroundForest_22", true, LoadingDirection.Default);
        }
    }
    #endregion Mono Behaviour StateMachine
}
