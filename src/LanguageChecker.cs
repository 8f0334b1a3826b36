/*
 * Test helper that cycles or pins the UI language. While autoChangeLanguage is true, it schedules
 * one repeating ChangeLanguage call that runs every speed seconds and writes each step to
 * TextManager.currentLanguage and back into currentLanguage. While the flag is false, it cancels
 * that schedule and pushes the inspector's currentLanguage to TextManager every frame.
 */
using UnityEngine;

/// <summary>
/// for testing change language
/// </summary>
public class LanguageChecker : MonoBehaviour
{
    public TextIds currentTextId;
    public float cutTextAt = 8.5f;
    public Font font;
    public SuportedLanguages currentLanguage;
    public bool autoChangeLanguage = true;
    public int speed = 1;

    public bool cutText;
    float characterSize;

    private bool auto = false;
    private int languageIndex = 0;
    void Start()
    {
        // GetComponent returns null when this GameObject has no TextMesh, and reading
        // characterSize then throws, so the component must sit next to one.
        characterSize = gameObject.GetComponent<TextMesh>().characterSize;
    }
	
    /// <summary>
    /// change language every (speed value) seconds 
    /// </summary>
	void Update()
    {
        if (autoChangeLanguage)
        {
            if (!auto)
            {
                auto = true;
                // The auto flag keeps InvokeRepeating from being scheduled again on every frame;
                // it is cleared when cycling is switched off so it can restart later.
                InvokeRepeating("ChangeLanguage", speed, speed);
            }
        }
        else
        {
            auto = false;
            CancelInvoke("ChangeLanguage");
            TextManager.currentLanguage = currentLanguage;
        }
    }

    private void ChangeLanguage()
    {
        languageIndex++;
        // The index steps 1, 2 and so on up to (int)AR, then wraps to 0, so the first call after
        // start goes from 0 to 1.
        if (languageIndex > (int)SuportedLanguages.AR) languageIndex = 0;
        TextManager.currentLanguage = (SuportedLanguages)languageIndex;
        currentLanguage = TextManager.currentLanguage;
    }
}
