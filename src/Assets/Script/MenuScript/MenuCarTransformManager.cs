/*
 * Selects which of four menu car transforms, numbered 0 to 3, is active and passes each choice to
 * a TransformController added at Start. Choices come from inspector flags, number keys 1 to 4, or
 * a repeating timer that cycles through them. Every path goes through StartTransform, which
 * records the number in the shared static currentTransform.
 */
using UnityEngine;

public class MenuCarTransformManager : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance shares it, and each Start resets it to 0.
    /// </summary>
    public static int currentTransform;
    TransformController transformController;

    public bool truck = false;
    public bool gun = false;
    public bool drill = false;
    public bool heli = false;
    public bool showButtons = true;
    void Start()
    {
        currentTransform = 0;
        // The controller only exists from here on, so StartTransform needs Start to have run
        // first.
        transformController = gameObject.AddComponent<TransformController>();
        transformController.InitializeTransformController(currentTransform);
    }

    public void StartTransform(int transformNumber, bool disable = false)
    {
        currentTransform = transformNumber;
        transformController.StartNewTransform(transformNumber, disable);
    }

    public void StartAutotransform()
    {
        // First switch comes after 2 seconds, then one every 5 seconds until StopAutotransform
        // cancels it by the same method name.
        InvokeRepeating("AutoTransform", 2f, 5.0f);
    }

    public void StopAutotransform()
    {
        CancelInvoke("AutoTransform");
    }

    private void AutoTransform()
    {
        // Wraps after 3, so from transform 1 the timer steps 2, 3, 0, 1 and so on.
        currentTransform++;
        if (currentTransform > 3)
        {
            currentTransform = 0;
        }
        StartTransform(currentTransform);
    }

    void Update()
    {
        // Each flag is cleared once handled, so setting one fires a single transform rather than
        // one per frame.
        if (truck)
        {
            StartTransform(0);
            truck = false;
        }
        if (gun)
        {
            StartTransform(1);
            gun = false;
        }
        if (drill)
        {
            StartTransform(2);
            drill = false;
        }
        if (heli)
        {
            StartTransform(3);
            heli = false;
        }

        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            StartTransform(0);
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            StartTransform(1);
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            StartTransform(2);
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            StartTransform(3);
        }
    }
}
