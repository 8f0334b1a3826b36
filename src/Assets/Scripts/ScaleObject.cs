/*
 * Stretches the object's local scale by how far the screen's aspect ratio is from 16:9, along the
 * axis chosen in scaleType. Start applies this once, and ChangeScale repeats the same computation
 * when called. The chosen axis is overwritten rather than multiplied, so any scale authored on
 * that axis is replaced.
 */
using UnityEngine;

/// <summary>
/// Some custom code to scale objects acording to the screen ratio.
/// </summary>
public class ScaleObject : MonoBehaviour
{
    // Select scaleType in editor window
    public ScaleType scaleType;

    // Reference ratio the screen aspect is multiplied with
    private float referenceRatio;

    private void Start()
    {
        float aspect = (float)Screen.width / (float)Screen.height;

        // Landscape screens are compared against 9/16 and other screens against 16/9. An exact
        // 16:9 or 9:16 screen gives 1, and a square screen counts as portrait and gives 1.78.
        if (Screen.width > Screen.height)
        {
            referenceRatio = (9f / 16f);
        }
        else
        {
            referenceRatio = (16f / 9f);
        }

        // Example: 2400x1080 gives 2.222 * 0.5625 = 1.25, a 25% stretch, while a 4:3 landscape
        // screen gives 0.75.
        float newDim = aspect * referenceRatio;

        if (scaleType == ScaleType.Horizontal)
        {
            this.transform.localScale = new Vector3(newDim, this.transform.localScale.y, this.transform.localScale.z);
        }
        if (scaleType == ScaleType.Vertical)
        {
            this.transform.localScale = new Vector3(this.transform.localScale.x, newDim, this.transform.localScale.z);
        }
        if (scaleType == ScaleType.Both)
        {
            this.transform.localScale = new Vector3(newDim, newDim, this.transform.localScale.z);
        }
    }

    /// <summary>
    /// Same steps as Start, so a change to one has to be made to the other as well.
    /// </summary>
    public void ChangeScale()
    {
        float aspect = (float)Screen.width / (float)Screen.height;

        if (Screen.width > Screen.height)
        {
            referenceRatio = (9f / 16f);
        }
        else
        {
            referenceRatio = (16f / 9f);
        }

        float newDim = aspect * referenceRatio;

        if (scaleType == ScaleType.Horizontal)
        {
            this.transform.localScale = new Vector3(newDim, this.transform.localScale.y, this.transform.localScale.z);
        }
        if (scaleType == ScaleType.Vertical)
        {
            this.transform.localScale = new Vector3(this.transform.localScale.x, newDim, this.transform.localScale.z);
        }
        if (scaleType == ScaleType.Both)
        {
            this.transform.localScale = new Vector3(newDim, newDim, this.transform.localScale.z);
        }
    }

}
