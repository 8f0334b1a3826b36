/*
 * Looks up localized strings and lays them out on TextMeshes. ReadXML loads the string table into
 * a static field and SetCurrentLanguage sets a static language, so both are shared by all
 * TextManager instances and must be set before any lookup. GetText is the lookup path that every
 * layout method uses. A layout method then picks a font, scales characterSize, wraps the text by
 * measuring the mesh's rendered width word by word (character by character for JP and CN), and may
 * shrink characterSize until the text fits the mesh's collider. While measuring, these methods
 * overwrite mesh.text many times, so only the last assignment remains visible.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;

public class TextManager : IMultilanguage
{
    /// <summary>
    /// Until SetCurrentLanguage runs, this holds the enum's zero value.
    /// </summary>
    public static SuportedLanguages currentLanguage;
    /// <summary>
    /// This array is indexed by (int)currentLanguage, so a language value of 14 or more would be
    /// out of range. Every entry is 1, so as written the scaling leaves characterSize unchanged.
    /// </summary>
    private static float[] languageSizeAdjustment = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f,1f,1f };

    private static LanguageXMLManager languages ;

    public void ReadXML(string xmlName = "GameTextXML")
    {
        // Each call replaces the table for every instance, because the field is static.
        languages = LanguageXMLManager.Load(xmlName);
        CheckXML();
    }
    public void SetCurrentLanguage(SuportedLanguages currentLang)
    {
        // Matching by name means that an undefined value cast into the enum matches nothing,
        // because its ToString is a number, and currentLanguage then keeps its previous value.
        SuportedLanguages[] allLanguages = (SuportedLanguages[])System.Enum.GetValues(typeof(SuportedLanguages));
        foreach (SuportedLanguages s in allLanguages)
        {
            if (s.ToString() == currentLang.ToString())
            {
                currentLanguage = s;
                break;
            }
        }
    }

   private static void CheckXML()
    {

    }

    public string GetText(string stringId)
    {
        // With no table loaded, this throws the NullReferenceException at the end rather than
        // returning.
        if (languages)
        {
            for (int i = 0; i < languages.SavedItems.Count; i++)
            {
                // This is a linear search: the first row with this StringID wins, and later
                // duplicates are never read.
                if (languages.SavedItems[i].StringID == stringId)
                {
                    // Starting from string.Empty means a language not handled below returns an
                    // empty string instead of throwing.
                    string s = string.Empty;
                    if (currentLanguage == SuportedLanguages.DE)
                    {
                        s = languages.SavedItems[i].DE;
                    }
                    if (currentLanguage == SuportedLanguages.EN)
                    {
                        s = languages.SavedItems[i].EN;
                    }
                    if (currentLanguage == SuportedLanguages.ES)
                    {
                        s = languages.SavedItems[i].ES;
                    }
                    if (currentLanguage == SuportedLanguages.FR)
                    {
                        s = languages.SavedItems[i].FR;
                    }
                    if (currentLanguage == SuportedLanguages.IT)
                    {
                        s = languages.SavedItems[i].IT;
                    }
                    if (currentLanguage == SuportedLanguages.JP)
                    {
                        s = languages.SavedItems[i].JP;
                    }
                    if (currentLanguage == SuportedLanguages.KR)
                    {
                        s = languages.SavedItems[i].KR;
                    }
                    if (currentLanguage == SuportedLanguages.PT)
                    {
                        s = languages.SavedItems[i].PT;
                    }
                    if (currentLanguage == SuportedLanguages.RU)
                    {
                        s = languages.SavedItems[i].RU;
                    }
                    if (currentLanguage == SuportedLanguages.CN)
                    {
                        s = languages.SavedItems[i].CN;
                    }
                    // A null entry for the chosen language means the cell is missing for that row,
                    // and this is reported as a NullReferenceException.
                    if (s!=null)
                    {
                      return s;
                    }
                    else
                    {
                        throw new System.NullReferenceException(stringId + " does not have a valid translation in " + currentLanguage.ToString());
                    }
                }
            }
            throw new System.NullReferenceException(stringId + " was not found in xml");
        }
        else
        {
            throw new System.NullReferenceException("Languages cannot be null -> try calling ReadXML() first");
        }
    }

    public void GetTextWithoutFormating(string stringId, TextMesh mesh)
    {
        if (languages)
        {
            for (int i = 0; i < languages.SavedItems.Count; i++)
            {
                if (languages.SavedItems[i].StringID == stringId)
                {                    
                    // GetText searches the table again and throws rather than returning null when
                    // the translation is missing.
                    string s = GetText(stringId.ToString());
                    if (s != null)
                    {
                        mesh.text = s;
                        return;
                    }
                    else
                    {
                        throw new System.NullReferenceException(stringId + " does not have a valid translation in " + currentLanguage.ToString());
                    }
                }
            }
            throw new System.NullReferenceException(stringId + " was not found in xml");
        }
        else
        {
            throw new System.NullReferenceException("Languages cannot be null -> try calling ReadXML() first");
        }
    }

    /// <summary>
    /// This greedy word wrap is applied to the looked-up text. Words are added one at a time, and
    /// whenever the running line rendered on mesh is wider than width (in world units), that word
    /// starts a new line. For example, if "Hello big" fits but "Hello big world" does not, the
    /// result is "Hello big \nworld ". Each word keeps a trailing space, and a first word that is
    /// already too wide produces a leading newline.
    /// </summary>
    public void GetTextToMatchWidth(string stringId, TextMesh mesh, float width)
    {
        string s = string.Empty;
        string ss = string.Empty;
        var values = GetText(stringId);
        string[] parts = values.Split(' ');
        for (int i = 0; i < parts.Length; i++)
        {
            ss += parts[i];
            mesh.text = ss;
            Vector3 angle = mesh.transform.eulerAngles;
            // Bounds are axis aligned in world space, so a rotated mesh would report a wider box.
            // Zeroing the rotation while measuring gives the text's own width, and the angle is
            // restored right after.
            mesh.transform.eulerAngles = new Vector3(0, 0, 0);
            var rendererWidth = mesh.renderer.bounds.size.x;
            mesh.transform.eulerAngles = angle;
            if (rendererWidth > width)
            {
                // The measuring line restarts from the word that overflowed, so the next
                // measurement covers only the new line.
                ss = parts[i] + " ";
                s = s + "\n" + parts[i] + " ";
            }
            else
            {
                s = s + parts[i] + " ";
                ss += " ";
            }
        }
        mesh.text = s;
    }
    
    /// <summary>
    /// The font and size are set before wrapping because every width measurement depends on them.
    /// fontFamily[0] is used for EN and fontFamily[1] for every other language, so the array needs
    /// two entries whenever the language is not EN. With defaultMaterial false, the mesh keeps its
    /// existing material.
    /// </summary>
    public void GetTextWithFormatedMesh(string stringId,TextMesh mesh,Font[] fontFamily,float sizeOfText = -1 ,float width = 0, bool defaultMaterial = true)
    {
        
        if (currentLanguage == SuportedLanguages.EN)
        {
            mesh.font = fontFamily[0];
            if (defaultMaterial)
            {
                mesh.gameObject.renderer.material = fontFamily[0].material;
            }
            else
            {
            }
        }
        else
        {
            mesh.font = fontFamily[1];
            if (defaultMaterial)
            {
                mesh.gameObject.renderer.material = fontFamily[1].material;
            }
            else
            {
            }
        }
        // A value of -1 means the current characterSize is scaled, so repeated calls multiply it
        // again. Any other value is used as the base size.
        if (sizeOfText == -1)
        {
            mesh.characterSize = mesh.characterSize * languageSizeAdjustment[(int)currentLanguage];
        }
        else
        {
            mesh.characterSize = sizeOfText * languageSizeAdjustment[(int)currentLanguage];
        }
        // A width of 0 turns wrapping off, and the whole string is assigned unchanged.
        if (width != 0)
        {
 
            // JP and CN text is wrapped per character, with no added spaces, because it is not
            // split on spaces.
            if (currentLanguage == SuportedLanguages.JP || currentLanguage == SuportedLanguages.CN)
            {
                string s = string.Empty;
                string ss = string.Empty;
                var values = GetText(stringId);
                for (int i = 0; i < values.Length;i++ )
                {
                    ss += values[i];
                    mesh.text = ss;
                    Vector3 angle = mesh.transform.eulerAngles;
                    mesh.transform.eulerAngles = new Vector3(0, 0, 0);
                    var rendererWidth = mesh.renderer.bounds.size.x;
                    mesh.transform.eulerAngles = angle;
                    if (rendererWidth > width)
                    {
                        ss = values[i] + string.Empty;
                        s = s + "\n" + values[i];
                    }
                    else
                    {
                        s = s + values[i] + string.Empty;
                    }
                }
                mesh.text = s;
            }
            else
            {
                string s = string.Empty;
                string ss = string.Empty;
                var values = GetText(stringId);
                string[] parts = values.Split(' ');
                for (int i = 0; i < parts.Length; i++)
                {
                    ss += parts[i];
                    mesh.text = ss;
                    Vector3 angle = mesh.transform.eulerAngles;
                    mesh.transform.eulerAngles = new Vector3(0, 0, 0);
                    var rendererWidth = mesh.renderer.bounds.size.x;
                    mesh.transform.eulerAngles = angle;
                    if (rendererWidth > width)
                    {
                        ss = parts[i] + " ";
                        s = s + "\n" + parts[i] + " ";
                    }
                    else
                    {
                        s = s + parts[i] + " ";
                        ss += " ";
                    }
                }
                mesh.text = s; 
            }
        }
        else
        {
            mesh.text = GetText(stringId);
        }
        
        // Shrinking runs after wrapping, so line breaks are not recomputed at the smaller size.
        // The measurement here uses the mesh's current rotation.
        if (mesh.gameObject.collider)
        {
            while (mesh.renderer.bounds.size.x > mesh.gameObject.collider.bounds.size.x)
            {
                mesh.characterSize -= 0.001f;
            }
        }
    }

    /// <summary>
    /// This check reports whether the rendered text fits inside the mesh's collider. It compares
    /// width first and height only when the width fits. Each failing call also shrinks
    /// characterSize by 0.001, so callers make progress simply by calling it in a loop. With no
    /// collider it always returns true.
    /// </summary>
    bool IsTextInsideMesh(TextMesh mesh)
    {
        if (mesh.gameObject.collider)
        {
            DebugMessages.Write(mesh.gameObject.name + "character size " + mesh.characterSize + "renderer " + mesh.renderer.bounds.size.x + " collider " + mesh.gameObject.collider.bounds.size.x);
            if (mesh.renderer.bounds.size.x > mesh.gameObject.collider.bounds.size.x)
            {
                mesh.characterSize -= 0.001f;
                return false;
            }
            if (mesh.renderer.bounds.size.y > mesh.gameObject.collider.bounds.size.y)
            {
                mesh.characterSize -= 0.001f;
                return false;
            }
            else
            {
                return true;
            }
        }
        return true;
    }
    
    public void GetTextToMatchCollider(string stringId, TextMesh mesh)
    {
        string s = string.Empty;
        string ss = string.Empty;
        // The original text and words are kept, so each pass re-wraps from scratch at the new,
        // smaller size rather than wrapping already wrapped text.
        var values = GetText(stringId);
        string[] parts = values.Split(' ');
        mesh.text = values;
        int iterations = 0;
        // Because the fit check runs before the counter test, a text that never fits is shrunk at
        // most 101 times. A characterSize of 1.0 therefore ends no lower than 0.899. The collider
        // is read only inside the loop, and the loop never starts when the mesh has no collider.
        while (!IsTextInsideMesh(mesh) && iterations < 100)
        {
            iterations++;
            if (currentLanguage == SuportedLanguages.JP || currentLanguage == SuportedLanguages.CN)
            {
                s = string.Empty;
                ss = string.Empty;
                for (int i = 0; i < values.Length; i++)
                {
                    ss += values[i];
                    mesh.text = ss;
                    Vector3 angle = mesh.transform.eulerAngles;
                    mesh.transform.eulerAngles = new Vector3(0, 0, 0);
                    var rendererWidth = mesh.renderer.bounds.size.x;
                    mesh.transform.eulerAngles = angle;
                    // Lines break at the collider's width instead of at a width argument.
                    if (rendererWidth > mesh.gameObject.collider.bounds.size.x)
                    {
                        ss = values[i] + " ";
                        s = s + "\n" + values[i];
                    }
                    else
                    {
                        s = s + values[i] + " ";
                        ss += " ";
                    }
                }
                mesh.text = s;
            }
            else
            {
                ss = string.Empty;
                s = string.Empty;
                for (int i = 0; i < parts.Length; i++)
                {
                    ss += parts[i];
                    mesh.text = ss;
                    Vector3 angle = mesh.transform.eulerAngles;
                    mesh.transform.eulerAngles = new Vector3(0, 0, 0);
                    var rendererWidth = mesh.renderer.bounds.size.x;
                    mesh.transform.eulerAngles = angle;
                    if (rendererWidth > mesh.gameObject.collider.bounds.size.x)
                    {
                        ss = parts[i] + " ";
                        s = s + "\n" + parts[i] + " ";
                    }
                    else
                    {
                        s = s + parts[i] + " ";
                        ss += " ";
                    }
                }
                mesh.text = s;
            }
        }
    }
    /// <summary>
    /// This method fits the text the same way as GetTextToMatchCollider. It then returns the
    /// wrapped result as separate lines and leaves the mesh empty, with its reduced characterSize
    /// kept.
    /// </summary>
    public List<string> GetTextToMatchColliderTypeWriter(string stringId, TextMesh mesh)
    {
        string s = string.Empty;
        string ss = string.Empty;
        var values = GetText(stringId);
        string[] parts = values.Split(' ');
        mesh.text = values;
        int iterations = 0;
        while (!IsTextInsideMesh(mesh) && iterations < 100)
        {
            iterations++;
            if (currentLanguage == SuportedLanguages.JP || currentLanguage == SuportedLanguages.CN)
            {
                s = string.Empty;
                ss = string.Empty;
                for (int i = 0; i < values.Length; i++)
                {
                    ss += values[i];
                    mesh.text = ss;
                    Vector3 angle = mesh.transform.eulerAngles;
                    mesh.transform.eulerAngles = new Vector3(0, 0, 0);
                    var rendererWidth = mesh.renderer.bounds.size.x;
                    mesh.transform.eulerAngles = angle;
                    if (rendererWidth > mesh.gameObject.collider.bounds.size.x)
                    {
                        ss = values[i] + " ";
                        s = s + "\n" + values[i];
                    }
                    else
                    {
                        s = s + values[i] + " ";
                        ss += " ";
                    }
                }
                mesh.text = s;
            }
            else
            {
                ss = string.Empty;
                s = string.Empty;
                for (int i = 0; i < parts.Length; i++)
                {
                    ss += parts[i];
                    mesh.text = ss;
                    Vector3 angle = mesh.transform.eulerAngles;
                    mesh.transform.eulerAngles = new Vector3(0, 0, 0);
                    var rendererWidth = mesh.renderer.bounds.size.x;
                    mesh.transform.eulerAngles = angle;
                    if (rendererWidth > mesh.gameObject.collider.bounds.size.x)
                    {
                        ss = parts[i] + " ";
                        s = s + "\n" + parts[i] + " ";
                    }
                    else
                    {
                        s = s + parts[i] + " ";
                        ss += " ";
                    }
                }
                mesh.text = s;
            }
        }
        // Splitting on the inserted newlines gives one entry per line. If the text begins with a
        // newline, the first entry is empty.
        var lines = mesh.text.Split('\n').OfType<string>().ToList();
        mesh.text = string.Empty;

        return lines;
    }
    #region old version
    /// <summary>
    /// This version follows the same steps as GetTextWithFormatedMesh, but uses a single font for
    /// every language and always applies that font's material.
    /// </summary>
    public void GetTextWithFormatedMeshLanguageChecker(string stringId, TextMesh mesh, Font fontFamily, float sizeOfText = -1, float width = 0)
    {

        if (currentLanguage == SuportedLanguages.EN)
        {
            mesh.font = fontFamily;
            mesh.gameObject.renderer.material = fontFamily.material;
        }
        else
        {
            mesh.font = fontFamily;
            mesh.gameObject.renderer.material = fontFamily.material;
        }
        if (sizeOfText == -1)
        {
            mesh.characterSize = mesh.characterSize * languageSizeAdjustment[(int)currentLanguage];
        }
        else
        {
            mesh.characterSize = sizeOfText * languageSizeAdjustment[(int)currentLanguage];
        }
        // As in GetTextWithFormatedMesh, a width of 0 skips wrapping.
        if (width != 0)
        {
 
            if (currentLanguage == SuportedLanguages.JP || currentLanguage == SuportedLanguages.CN)
            {
                string s = string.Empty;
                string ss = string.Empty;
                var values = GetText(stringId);
                for (int i = 0; i < values.Length;i++ )
                {
                    ss += values[i];
                    mesh.text = ss;
                    Vector3 angle = mesh.transform.eulerAngles;
                    mesh.transform.eulerAngles = new Vector3(0, 0, 0);
                    var rendererWidth = mesh.renderer.bounds.size.x;
                    mesh.transform.eulerAngles = angle;
                    if (rendererWidth > width)
                    {
                        ss = values[i] + string.Empty;
                        s = s + "\n" + values[i];
                    }
                    else
                    {
                        s = s + values[i] + string.Empty;
                    }
                }
                mesh.text = s;
            }
            else
            {
                string s = string.Empty;
                string ss = string.Empty;
                var values = GetText(stringId);
                string[] parts = values.Split(' ');
                for (int i = 0; i < parts.Length; i++)
                {
                    ss += parts[i];
                    mesh.text = ss;
                    Vector3 angle = mesh.transform.eulerAngles;
                    mesh.transform.eulerAngles = new Vector3(0, 0, 0);
                    var rendererWidth = mesh.renderer.bounds.size.x;
                    mesh.transform.eulerAngles = angle;
                    if (rendererWidth > width)
                    {
                        ss = parts[i] + " ";
                        s = s + "\n" + parts[i] + " ";
                    }
                    else
                    {
                        s = s + parts[i] + " ";
                        ss += " ";
                    }
                }
                mesh.text = s; 
            }
        }
        else
        {
            mesh.text = GetText(stringId);
        }
        
        // The character size shrinks in 0.001 steps until the rendered width no longer exceeds the
        // collider's width.
        if (mesh.gameObject.collider)
        {
            while (mesh.renderer.bounds.size.x > mesh.gameObject.collider.bounds.size.x)
            {
                mesh.characterSize -= 0.001f;
            }
        }
    }
    #endregion
}
