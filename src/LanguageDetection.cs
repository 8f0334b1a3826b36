/*
 * Maps the device's Application.systemLanguage to a SuportedLanguages value for the game's text.
 * The checks run in order and return at the first match. Any system language with no branch here
 * falls back to EN.
 */
using UnityEngine;

public class LanguageDetection : MonoBehaviour
{
    public static SuportedLanguages GetDeviceLanguage()
    {
        if (Application.systemLanguage == SystemLanguage.French)
        {
			return SuportedLanguages.FR;
		}
		if(Application.systemLanguage == SystemLanguage.Spanish)
		{
			return SuportedLanguages.ES;
		}
        // The generic, simplified and traditional Chinese settings all map to the single CN value.
        if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            return SuportedLanguages.CN;
        }
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            return SuportedLanguages.JP;
        }
        if (Application.systemLanguage == SystemLanguage.German)
        {
            return SuportedLanguages.DE;
        }
        if (Application.systemLanguage == SystemLanguage.Italian)
        {
            return SuportedLanguages.IT;
        }
        if (Application.systemLanguage == SystemLanguage.Russian)
        {
            return SuportedLanguages.RU;
        }
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            return SuportedLanguages.KR;
        }
        // Reached for every language not matched above.
        return SuportedLanguages.EN;
    }
}
