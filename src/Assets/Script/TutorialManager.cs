/*
 * Places arrow prefabs loaded from Resources over the acceleration and fire buttons, using each
 * button's parent and local position. The acceleration arrow removes itself by subscribing to the
 * player input controller's on-screen press event and unsubscribing when the up key arrives. The
 * fire arrow stays until DestroyFireArrow is called.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    private GameObject arrowAcc;
    private GameObject arrowFire;

    public void ShowAccelerationArrow(Transform accButton)
    {
        arrowAcc = Instantiate(Resources.Load("Arrow/ArrowHolder")) as GameObject;
        arrowAcc.transform.SetParent(accButton.parent);
        arrowAcc.transform.localPosition = accButton.localPosition;

        // The handler stays subscribed until the first up press.
        Singleton<LevelController>.Instance.GetPlayerInputController().onScreenControllPressed += DestroyAccArrow;
    }

    void DestroyAccArrow(Keys key)
    {
        // Presses of other keys leave the arrow and the subscription in place.
        if (key == Keys.up)
        {
            Destroy(arrowAcc);
            Singleton<LevelController>.Instance.GetPlayerInputController().onScreenControllPressed -= DestroyAccArrow;
        }
    }

    public void DestroyFireArrow()
    {
        if (arrowFire)
        {
            Destroy(arrowFire);
        }
    }

    public void ShowFireArrow(Transform fireButton)
    {
        arrowFire = Instantiate(Resources.Load("Arrow/ArrowHolder")) as GameObject;
        arrowFire.transform.SetParent(fireButton.parent);
        arrowFire.transform.localPosition = fireButton.localPosition;
    }

    public void ShowChopperTutorial()
    {
        
    }
}
