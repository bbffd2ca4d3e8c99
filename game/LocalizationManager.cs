/*
 * The game's texts by id in the current language. Init takes the language saved by the settings
 * (PlayerPrefs "Language", a code such as "es") or else the device's, English when the game has no
 * texts for it, and reads Resources/Localization/<code>.txt: one entry a line,
 * id<TAB>text[<TAB>font[<TAB>size]], where "\n" in the text breaks the line. NewLanguage switches,
 * saves the choice and raises onLoadLanguage so the texts on show refill. Texts load on first use
 * if Init has not run yet.
 */
using UnityEngine;
using System.Collections.Generic;

public static class LocalizationManager {

	public delegate void LoadLanguage();
	public static event LoadLanguage onLoadLanguage;

	static readonly SystemLanguage[] supported = {
		SystemLanguage.Arabic, SystemLanguage.English, SystemLanguage.French, SystemLanguage.Italian,
		SystemLanguage.Portuguese, SystemLanguage.Russian, SystemLanguage.Spanish, SystemLanguage.Turkish
	};

	static Dictionary<string, LocationText> texts;
	static SystemLanguage language;

	public static SystemLanguage Language {
		get {
			if(texts == null){
				Init();
			}
			return language;
		}
	}

	public static void Init(){
		string saved = PlayerPrefs.GetString("Language", string.Empty);
		Load(string.IsNullOrEmpty(saved) ? Application.systemLanguage : StringHelper.StringToLanguage(saved));
	}

	public static void NewLanguage(SystemLanguage newLanguage){
		Load(newLanguage);
		PlayerPrefs.SetString("Language", StringHelper.LanguageToString(language));
		if(onLoadLanguage != null){
			onLoadLanguage();
		}
	}

	public static LocationText GetText(string id){
		if(texts == null){
			Init();
		}
		LocationText lt;
		return texts.TryGetValue(id, out lt) ? lt : null;
	}

	static void Load(SystemLanguage newLanguage){
		language = System.Array.IndexOf(supported, newLanguage) >= 0 ? newLanguage : SystemLanguage.English;
		texts = new Dictionary<string, LocationText>();
		TextAsset data = Resources.Load("Localization/" + StringHelper.LanguageToString(language)) as TextAsset;
		foreach(string line in data.text.Split('\n')){
			string[] field = line.TrimEnd('\r').Split('\t');
			if(field.Length < 2){
				continue;
			}
			LocationText lt = new LocationText();
			lt.text = field[1].Replace("\\n", "\n");
			lt.font = (field.Length > 2 && field[2] != "") ? field[2] : null;
			lt.size = field.Length > 3 ? StringHelper.StringToInt(field[3]) : 0;
			texts[field[0]] = lt;
		}
	}
}
