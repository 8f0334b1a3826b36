using UnityEngine;

// The player's controls in a level (LevelController adds it to the "Truck" object).
// PlayerInputView turns screen buttons and keys into Trigger calls; this keeps the held
// keys in one UserInput, which LevelController hands to the current car's Move.
public class PlayerInputController : MonoBehaviour, IPlayerInput
{
    public event ScreenControllClicked onScreenControllClicked;
    public event ScreenControllPressed onScreenControllPressed;

    UserInput userInput = new UserInput();

    void Start()
    {
        PlayerInputView playerInputView = GetComponent<PlayerInputView>();
        if (playerInputView == null)
        {
            playerInputView = gameObject.AddComponent<PlayerInputView>();
        }
        playerInputView.InitiatePlayerInput(this);
    }

    public UserInput GetInput()
    {
        return userInput;
    }

    // A one-off control: the transform buttons.
    public void TriggerScreenControllClickedEvent(Keys key)
    {
        if (onScreenControllClicked != null)
        {
            onScreenControllClicked(key);
        }
    }

    // A held control, sent every frame it is held.
    public void TriggerScreenControllPressedEvent(Keys key)
    {
        SetKey(key, true);
        if (onScreenControllPressed != null)
        {
            onScreenControllPressed(key);
        }
    }

    public void TriggerScreenControllReleasedEvent(Keys key)
    {
        SetKey(key, false);
    }

    void SetKey(Keys key, bool held)
    {
        switch (key)
        {
            case Keys.up:
                userInput.up = held;
                break;
            case Keys.down:
                userInput.down = held;
                break;
            case Keys.left:
                userInput.left = held;
                break;
            case Keys.right:
                userInput.right = held;
                break;
            case Keys.fire:
                userInput.fire = held;
                break;
        }
    }
}
