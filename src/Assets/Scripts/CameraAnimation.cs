using UnityEngine;

/// <summary>
/// For cinematic camera animation to know when is ended
/// </summary>
public class CameraAnimation : MonoBehaviour
{
    public void AnimationComplete()
    {
        // The parent must carry an InGameCameraManager, otherwise this throws.
        transform.parent.GetComponent<InGameCameraManager>().CameraAnimationComplete();
    }
}
