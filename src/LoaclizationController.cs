/*
 * Holds the current dialog language and looks up translated phrases. Init picks the starting
 * language, and the Language setter notifies OnLanguageChange subscribers. GetText is static and
 * ignores that state, choosing a translation from an XML resource by the system language.
 */
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

public class LoaclizationController 
{
    private XElement _localizationXML;
    private LanguageDescription _language;

    public event System.Action OnLanguageChange;

    /// <summary>
    /// The dialogs' language; setting another one raises OnLanguageChange.
    /// </summary>
    public LanguageDescription Language
    {
        get { return _language; }
        set
        {
            // Setting the same language again raises no event.
            if (_language == value)
                return;
            _language = value;
            if (OnLanguageChange != null)
                OnLanguageChange();
        }
    }

    /// <summary>
    /// Takes the language saved in the profile, else the system's.
    /// </summary>
    public void Init()
    {
        LanguageDescription saved = HyperConnector.PLC.PlayerInfo.lang;
        // None means no saved choice; then only a Russian system yields Russian.
        if (saved != LanguageDescription.None)
            Language = saved;
        else
            Language = GetCulture() == "ru" ? LanguageDescription.Russian : LanguageDescription.English;
    }

    public static string GetText(string key)
    {
        string value = "";
        string fileName = "LocalizationTextAsset";
        
        // Loaded and parsed anew on each call.
        var textAsset = (TextAsset) Resources.Load(fileName);
        var xml = XElement.Parse(textAsset.text);

        var textAssetElements =
            from el in xml.Elements("TextAsset")
            where (string) el.Attribute("meaning") == key
            select el;

        // A missing key logs an error and returns an empty string.
        if (textAssetElements.Count() > 0)
        {
            // Fallback: the element's whole text, every child translation concatenated.
            value = textAssetElements.First().Value;
        }
        else
        {
            Debug.LogError("No phrase in localization " + key);
            return value;
        }
        
        // A child named by the culture code, such as "ru", overrides the fallback.
        var translated = textAssetElements.First().Element(GetCulture());
        if (translated != null)
        {
            value = translated.Value;
        }
        return value;
    }
    
    public static string GetCulture()
    {
        string systemLanguage = Application.systemLanguage.ToString();

        switch (systemLanguage)
        {
            case "English":
                return "en";
            case "Russian":
                return "ru";
            default:
                return "en";
        }
    }
}
