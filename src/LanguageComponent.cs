/*
 * On enable, polls each frame until the game manager supplies a text manager, then after a 0.1
 * second wait fills this object's TextMesh with the text for textId.
 */
using UnityEngine;
using System.Collections;

public class LanguageComponent : MonoBehaviour
{


    #region public variables

    public TextIds textId;
    #endregion

    #region private variables
    IMultilanguage textmanager;
    #endregion
    private void OnEnable()
    {
        StartCoroutine("InitializelanguageCmponent");
    }

    IEnumerator InitializelanguageCmponent()
    {
        bool pauseTime = false; 
        
        while (textmanager == null)
        {
            textmanager = Singleton<GameManager>.Instance.GetTextmanager();
            
            yield return null;
        }

        // WaitForSeconds uses scaled time, so a zero time scale is briefly lifted to 1 and then
        // restored.
        if (Time.timeScale == 0)
        {
            pauseTime = true;
            Time.timeScale = 1;
        }

        yield return new WaitForSeconds(0.1f);

        if (pauseTime)
        {
            Time.timeScale = 0;
        }

        textmanager.GetTextToMatchCollider(textId.ToString(), gameObject.GetComponent<TextMesh>());
    }
}
