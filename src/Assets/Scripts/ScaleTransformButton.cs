using UnityEngine;

/// <summary>
/// Resize gears in Upgrade tree
/// </summary>
public class ScaleTransformButton : MonoBehaviour
{
    // Tween instance
    private ITweenAnimation tween;

    // Start scale of object
    private Vector3 tempScale;

    void Awake()
    {
        tween = Singleton<GameManager>.Instance.GetTweenAnimationManager();
        // Captured once here so SetDefaultScale can restore the original scale.
        tempScale = transform.localScale;
    }

    void OnEnable()
    {
        // Each enable starts a loop: the ScaleUp tween completes into ScaleDown and back, called
        // by name, so renaming either method breaks it.
        ScaleUp();
    }

    // Resize up
    void ScaleUp()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            // Every child needs a SpriteRenderer, otherwise this throws.
            transform.GetChild(i).GetComponent<SpriteRenderer>().color = PlayerInputView.iconColor;
        }

        // Resize to new sizes
        tween.MakeTween(MoveTween.ScaleTo, gameObject, transform.localScale.x + .1f, transform.localScale.y + .1f, 
            transform.localScale.z + .1f, .2f, iTween.EaseType.linear, false, "ScaleDown", gameObject, 0f, string.Empty);
    }

    // Resize object to normal scale
    void ScaleDown()
    {
        // Tween object to normal scale
        tween.MakeTween(MoveTween.ScaleTo, gameObject, transform.localScale.x - .1f, transform.localScale.y - .1f, 
            transform.localScale.z - .1f, .2f, iTween.EaseType.linear, false, "ScaleUp", gameObject, 0f, string.Empty);
    }

    // Set default scale for object
    public void SetDefaultScale()
    {
        // Destroy tween. Stops tweening
        Destroy(transform.GetComponent<iTween>());

        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).GetComponent<SpriteRenderer>().color = PlayerInputView.iconColorDefault;
        }

        // Restore start scale
        transform.localScale = tempScale;

        // Disable script
        enabled = false;
    }
}
