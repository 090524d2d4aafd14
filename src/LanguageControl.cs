/*
 * Cycles the language code saved in PlayerPrefs under _lang through the Locales enum and shows the
 * matching display name. The enum ordinal doubles as the index into languages, so both must list
 * the languages in the same order. Each change is reported to Firebase and Unity Analytics and
 * passed to UniMulti when one is assigned.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Firebase.Analytics;


[Serializable]
public class Lang {
	public string DisplayName;
	public string CodeName;
}

public class LanguageControl : MonoBehaviour {

	public Lang [] languages;
	public TextMesh display;
	public UniMulti um;

	public void SetPrev() {
		// Enum.Parse turns the saved code into its ordinal. Stepping below 0 wraps to the last
		// entry, with languages.Length treated as the number of Locales values.
		int lang = (int) System.Enum.Parse(typeof(Locales), PlayerPrefs.GetString("_lang","en"));
		lang--;
		if (lang<0) {
			lang = languages.Length-1;
		}
		PlayerPrefs.SetString("_lang",((Locales)lang).ToString());
		// The skipped code is already saved, so the recursive call starts from it and moves one
		// step further. It ends on the next language that is neither jp nor pt.
		if (((Locales)lang).ToString().Equals("jp")) {
			SetPrev();
			Debug.Log("jp skipped");
			return;
		}
		if (((Locales)lang).ToString().Equals("pt")) {
			SetPrev();
			Debug.Log("pt skipped");
			return;
		}
		display.text = languages[lang].DisplayName;
		FirebaseAnalytics.LogEvent("lngsel_"+PlayerPrefs.GetString("_lang","en"),"no","no");
		UnityEngine.Analytics.Analytics.CustomEvent("languageSelected", new Dictionary<string, object>
		{
			{ "scene", "languageselector" },
			{ "language", PlayerPrefs.GetString("_lang","en") }
		});
		if (um!=null) {
			um.SetLanguage();
		}
	}

	public void SetNext() {
		int lang = (int) System.Enum.Parse(typeof(Locales), PlayerPrefs.GetString("_lang","en"));
		lang ++;
		// Stepping past the last entry wraps back to ordinal 0.
		if (lang>languages.Length-1) {
			lang = 0;
		}
		PlayerPrefs.SetString("_lang",((Locales)lang).ToString());
		if (((Locales)lang).ToString().Equals("jp")) {
			SetNext();
			Debug.Log("jp skipped");
			return;
		}
		if (((Locales)lang).ToString().Equals("pt")) {
			SetNext();
			Debug.Log("pt skipped");
			return;
		}
		display.text = languages[lang].DisplayName;
		FirebaseAnalytics.LogEvent("lngsel_"+PlayerPrefs.GetString("_lang","en"),"no","no");
		UnityEngine.Analytics.Analytics.CustomEvent("languageSelected", new Dictionary<string, object>
		{
			{ "scene", "languageselector" },
			{ "language", PlayerPrefs.GetString("_lang","en") }
		});
		if (um!=null) {
			um.SetLanguage();
		}
	}

	void Awake() {
		// The default "en" applies on first launch. A saved string that is not a Locales name
		// makes Enum.Parse throw.
		int lang = (int) System.Enum.Parse(typeof(Locales), PlayerPrefs.GetString("_lang","en"));
		display.text = languages[lang].DisplayName;
	}
}
