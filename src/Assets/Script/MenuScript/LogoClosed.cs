/*
 * Forwards the logo animation's close to the logo manager's completion event.
 */
using UnityEngine;

public class LogoClosed : MonoBehaviour
{
    public void TriggerLogoClosed()
    {
        GameManager.Instance.GetLogoManager().TriggerLogoAnimationCompleteEvent();
    }
}
