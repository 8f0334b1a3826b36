/*
 * Loads the language table from a TextAsset at Resources/XML/<name>. XmlSerializer reads it as a
 * Languages root holding a SavedTexts array of StringItem rows, one LanguageXMLColumns each.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.IO;

[XmlRoot("Languages")]
public class LanguageXMLManager : ScriptableObject
{
    TextAsset xmlDefinition;
    string fileName;

    [XmlArray("SavedTexts")]
    [XmlArrayItem("StringItem")]
    public List<LanguageXMLColumns> SavedItems = new List<LanguageXMLColumns>();

    public static LanguageXMLManager Load(string xmlName)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(LanguageXMLManager));
        TextAsset xmlDefinition = Resources.Load<TextAsset>("XML/" + xmlName);
        // A missing asset logs the path and returns null, so callers must check the result.
        if (xmlDefinition) {
            StringReader reader = new StringReader(xmlDefinition.text);
            LanguageXMLManager loadedLanguages = serializer.Deserialize(reader) as LanguageXMLManager;
            reader.Dispose();
            return loadedLanguages;
        }
        else {
            Debug.Log("ERROR!!! " + xmlName + " was not found in Resources/XML");
            return null;
        }
    }
}
