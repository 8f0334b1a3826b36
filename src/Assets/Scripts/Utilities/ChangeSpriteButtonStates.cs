/*
 * Shows hover feedback on a sprite button. Start subscribes to the input manager's onButtonHover
 * event, and OnDestroy unsubscribes. A hover event naming this object raises two flags. Each
 * Update applies the hover sprite and/or scale for the enabled options and then clears the flags.
 * The effect therefore holds only while the event keeps firing before each Update, and otherwise
 * the normal sprite and stored scale return.
 */
using UnityEngine;

public class ChangeSpriteButtonStates : MonoBehaviour
{
    public SpriteRenderer BG;
    public Sprite normalTexture;
    public Sprite hoverTexture;
    public bool scale;
    public bool sprite;
    /// <summary>
    /// This is an absolute uniform scale, not a multiplier: 1.2 sets (1.2, 1.2, 1.2) whatever the
    /// original scale was.
    /// </summary>
    public float scaleValue;
    private bool buttonPressedScale;
    private bool buttonPressedSprite;
    private IInput inputInterface;

    private Vector3 currentScale;

    void OnDestroy()
    {
        inputInterface.onButtonHover -= ButtonPressed;
    }
    void ButtonPressed(GameObject button)
    {
        // Matching is by GameObject name, so every button sharing this name reacts to the same
        // hover.
        if (button.name == gameObject.name)
        {
            buttonPressedScale = true;
            buttonPressedSprite = true;
        }
    }
	// Use this for initialization
	void Start ()
    {
        inputInterface = GameManager.Instance.GetInputManager();
        inputInterface.onButtonHover += ButtonPressed;
        // The scale recorded here is the one that ChangeScale restores when the hover ends.
        currentScale = gameObject.transform.localScale;
    }

    private void ChangeSprite()
    {
        if (buttonPressedSprite)
        {
            if (BG.sprite != hoverTexture)
            {
                BG.sprite = hoverTexture;
            }
        }
        else
        {
            if (BG.sprite != normalTexture)
            {
                BG.sprite = normalTexture;

            }
        }
        buttonPressedSprite = false;
    }

    private void ChangeScale()
    {
        if (buttonPressedScale)
        {
            // The hover scale is written only when the object is at its stored scale, which avoids
            // reassigning it every frame.
            if (transform.localScale == currentScale)
            {
                transform.localScale = new Vector3(scaleValue, scaleValue, scaleValue);
            }
        }
        else
        {
            if (transform.localScale != currentScale)
            {
                transform.localScale = currentScale;
            }
        }
        // Clearing the flag each frame is what ends the hover state once the events stop arriving.
        buttonPressedScale = false;

    }
	// Update is called once per frame
	void Update ()
    {
        if (sprite)
        {
            ChangeSprite();
        }
        if (scale)
        {
            ChangeScale();
        }

	}
}
