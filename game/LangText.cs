/*
 * One translation for LanguageTextMesh: the text shown when the device language is one of the
 * given three-letter codes (as EtcetraBlok.systemLanguage gives them, e.g. "eng", "por").
 */
using System.Collections.Generic;

[System.Serializable]
public class LangText {

	public List<string> languages = new List<string>();
	public string translation;
}
