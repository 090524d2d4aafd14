/*
 * Loads a per-scene, per-language string table from an XML resource, fills scene text fields and
 * serves lookups by tag. Awake calls SetLanguage, which reads the _lang preference, loads the
 * table, refreshes every field carrying LangData and raises LanguageChanged. Lookups for an
 * unknown tag return the tag itself.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UniMulti : MonoBehaviour {
    public string SceneNameOverride;
    private List<LocalizedString> strings;
    public Locales[] languages;
    public UnityEngine.UI.Text[] sceneUiTextFields;
    public TextMesh[] sceneTextMeshFields;
    private string lang;
    public TagText[] customTagTexts;
    
    public delegate void UniMultiLangChanged();
    public event UniMultiLangChanged LanguageChanged;
                 
    void Awake() {
        SetLanguage();
    }
    
    public void SetLanguage() {
        strings = new List<LocalizedString>();
        lang = PlayerPrefs.GetString("_lang", "en");
        // SceneNameOverride, when set, replaces the active scene name: scene menu with language de
        // loads unimulti_menu_de. Each call rebuilds the list rather than appending to it.
        strings.AddRange(Localization.getLocalizations("unimulti_" +(string.IsNullOrEmpty(SceneNameOverride)? SceneManager.GetActiveScene().name: SceneNameOverride) + "_" + lang));

        // Null slots and fields without LangData keep their current text.
        for (int i = 0; i < sceneUiTextFields.Length; i++) {
            if (sceneUiTextFields[i] != null) {
                if (sceneUiTextFields[i].gameObject.GetComponent<LangData>() != null)
                    sceneUiTextFields[i].text = getString(sceneUiTextFields[i].gameObject.GetComponent<LangData>().uid);
            }
        }

        for (int i = 0; i < sceneTextMeshFields.Length; i++) {
            if (sceneTextMeshFields[i] != null) {
                if (sceneTextMeshFields[i].gameObject.GetComponent<LangData>() != null)
                    sceneTextMeshFields[i].text = getString(sceneTextMeshFields[i].gameObject.GetComponent<LangData>().uid);
            }
        }
        if (LanguageChanged != null)
            LanguageChanged();
    }
    /// <summary>
    /// Keeps at most maxLength characters: ("Hello", 3) gives "Hel", and shorter strings come back
    /// whole.
    /// </summary>
    public static string TruncateLongString(string str, int maxLength)
    {
        return str.Substring(0, System.Math.Min(str.Length, maxLength));
    }

    void OnDestroy(){
    LanguageChanged=null;
    Debug.Log("evts celared");
    }
    /// <summary>
    /// SetLanguage must have run first, or strings is null. With duplicate tags the first one wins,
    /// and a missing tag such as [story3] is shown as itself.
    /// </summary>
    public string getString(string tag){
        LocalizedString ls = strings.Find(i => i.tag == tag);
        if (ls == null)
            ls = new LocalizedString(tag, tag);
        return ls.translation;
    }
}
public class LocalizedString {
    public string tag = string.Empty;
    public string translation = string.Empty;

    public LocalizedString(string tag_l, string translation_l){
        tag=tag_l;
        translation=translation_l;
    }

    private LocalizedString() { }
}

// One class to get the data from a given language template
public class Localization {

    public LocalizedString[] translations;

    // A method to extract the full string from a specified language template
    public static LocalizedString[] getLocalizations(string lang_name){
        Debug.Log(lang_name);
    Localization localization;
    TextAsset text = Resources.Load<TextAsset>(lang_name);
    XmlSerializer serializer = new XmlSerializer(typeof(Localization));
    StringReader reader = new StringReader(text.ToString());
    localization = serializer.Deserialize(reader) as Localization;
    reader.Dispose();
    
    return localization.translations;
    }
}

/// <summary>
/// Serializable so Unity can show customTagTexts entries as Tag and Text pairs.
/// </summary>
[System.Serializable]
public class TagText {
    public string Tag;
    public string Text;
}
