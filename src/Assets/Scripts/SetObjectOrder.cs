using UnityEngine;

[ExecuteInEditMode]
/// <summary>
/// Set object ordering by sorting layers
/// </summary>
public class SetObjectOrder : MonoBehaviour
{
    public string sortingLayerName;
    public int orderInLayer;

    public bool showSettings;

    private void Start()
    {
        // ExecuteInEditMode also runs Start in the editor, so ordering shows without Play mode.
        renderer.sortingLayerName = sortingLayerName;
        renderer.sortingOrder = orderInLayer;
    }
}
