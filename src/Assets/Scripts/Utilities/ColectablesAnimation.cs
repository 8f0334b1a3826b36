/*
 * Flies a collectable from its place in the game world to a GUI destination and then destroys it.
 * A coroutine started in Start fetches the tween manager one second later and polls each frame
 * until it exists. Until then tween is null, so ColectableAnimation cannot run.
 */
using UnityEngine;
using System.Collections;

public class ColectablesAnimation : MonoBehaviour
{
    private ITweenAnimation tween;

	// Use this for initialization
	void Start ()
    {
        StartCoroutine(IntitializeTween());
    }

    public void ColectableAnimation(Vector3 destination)
    {
        // Projecting through the main camera and back through the GUI camera keeps the object at
        // the same spot on screen, now in GUI space.
        var screenPos = CameraManagerGlobal.mainCamera.WorldToScreenPoint(new Vector3(transform.position.x, transform.position.y, transform.position.z));
        this.transform.position = CameraManagerGlobal.guiCamera.ScreenToWorldPoint(screenPos);
        tween.MakeTween(MoveTween.ScaleTo, gameObject,0.1f,0.1f,0.1f,0.4f,iTween.EaseType.linear,true, "DoNothing", gameObject);
        // This tween runs alongside the 0.4 s shrink to 0.1. When it completes, it calls
        // RemoveColectable on this object.
        tween.MakeTween(MoveTween.MoveTo, gameObject, destination.x, destination.y, destination.z, 0.4f, iTween.EaseType.linear, false, "RemoveColectable", gameObject);
    }

    IEnumerator IntitializeTween()
    {
        yield return new WaitForSeconds(1f);
        tween = GameManager.Instance.GetTweenAnimationManager();
        while (tween==null)
        {
			tween = GameManager.Instance.GetTweenAnimationManager();
            Debug.LogError("Tween Not Found");
            yield return null;
        }

    }
    void RemoveColectable()
    {
        GameObject.Destroy(gameObject);
    }
}
