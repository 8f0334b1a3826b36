using UnityEngine;

public class UpgradeTexture : MonoBehaviour
{
    public Sprite[] upgrades;

    // Set sprite of given upgrade index
    public void SetTexture(int nr)
    {
        // nr must be a valid index into upgrades, otherwise this throws.
        this.gameObject.GetComponent<SpriteRenderer>().sprite = upgrades[nr];
    }
}
