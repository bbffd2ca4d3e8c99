/*
 * Sets the TextMesh text to the first translation whose language list contains
 * EtcetraBlok.systemLanguage, then removes this component. With no match the text stays as
 * authored.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof (TextMesh))]
public class LanguageTextMesh : MonoBehaviour {

	public List<LangText> translations = new List<LangText>();

	void Awake () {
		TextMesh myMesh = GetComponent<TextMesh> ();
		string currentLanguage = EtcetraBlok.systemLanguage;

		bool hasTranslate = false;

		foreach (LangText lang in translations) {
			foreach (string language in lang.languages) {
				// Only list entries are lowercased.
				if(language.ToLower() == currentLanguage){
					hasTranslate = true;
					myMesh.text = lang.translation;
					break;
				}
			}
			if(hasTranslate)
				break;
		}
		
		Destroy (this);
	}
}
