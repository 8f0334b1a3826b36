/*
 * One row of the language table. XmlSerializer reads StringID and each language code from the
 * attributes of the same name. An attribute that is missing from a row leaves its field null.
 */
using UnityEngine;
using System.Xml.Serialization;

public class LanguageXMLColumns
{
    [XmlAttribute("StringID")]
    public string StringID;

    [XmlAttribute("EN")]
    public string EN;

    [XmlAttribute("FR")]
    public string FR;

    [XmlAttribute("ES")]
    public string ES;

    [XmlAttribute("DE")]
    public string DE;

    [XmlAttribute("IT")]
    public string IT;

    [XmlAttribute("RU")]
    public string RU;

    [XmlAttribute("JP")]
    public string JP;

    [XmlAttribute("KR")]
    public string KR;

    [XmlAttribute("CN")]
    public string CN;
    
    [XmlAttribute("SV")]
    public string SV;

    [XmlAttribute("TH")]
    public string TH;

    [XmlAttribute("PL")]
    public string PL;

    [XmlAttribute("PT")]
    public string PT;

    [XmlAttribute("AR")]
    public string AR;
}
