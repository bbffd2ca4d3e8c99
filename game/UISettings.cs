/*
 * Drives a settings panel. Start shows the current language's sprite, sets both toggles from the
 * stored volumes and snaps their knobs into place. Toggle changes write 1 or 0 back to both
 * volumes. Picking a language only records it and moves a highlight; ClickChangeLanguage then
 * applies it and reloads the scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISettings : MonoBehaviour {

	/// <summary>
	/// Static, so the pick survives across instances; while still null, ClickChangeLanguage falls
	/// to English.
	/// </summary>
	static string lang;

	public GameObject rollover;

	public Sprite[] langs;
	public UI2DSprite langSprite;

	public UIToggle music;
	public UIToggle effects;

	public UISettings(){
	}

	void Start(){
		// The langs array must hold at least eight sprites, in the order Arabic, English, French,
		// Italian, Portuguese, Russian, Spanish, Turkish.
		langSprite.sprite2D = langs[IndexLang()];
		float musicValue = MusicStatic.Volume;
		float effectsValue = SoundEffectsStatic.Volume;
		music.value = musicValue > 0;
		effects.value = effectsValue > 0;
		// The knob children must exist under these names, or FindChild returns null and this
		// throws.
		this.OnSwitchChange (music.transform.FindChild ("SoundMusic").gameObject);
		this.OnSwitchChange (effects.transform.FindChild ("SoundEffects").gameObject);
	}

	public void Close(){
		NGUITools.SetActive (this.gameObject, false);
	}



	public void GoBack(GameObject panel){
		NGUITools.SetActive (panel, false);
	}
	public void ClickMenuOptions(GameObject panel){
		NGUITools.SetActive (panel, true);
	}

	public void OnSwitchChange(GameObject knob){
		// The knob's parent holds the UIToggle that sets the slide direction: 26 when on, -26 when
		// off.
		bool value = knob.transform.parent.gameObject.GetComponent<UIToggle>().value;

		// Both volumes are rewritten from both toggles, whichever switch changed.
		MusicStatic.Volume = this.music.value? 1: 0;
		SoundEffectsStatic.Volume = effects.value? 1: 0;

		LeanTween.moveLocalX (knob, value? 26: -26, 0.15f);
	}

	public void ChangeLanguage(GameObject button){
		// The button's name must match a case in ClickChangeLanguage exactly; any other name
		// applies English.
		lang = button.name;
		NGUITools.SetActive (rollover, true);
		LeanTween.moveLocalY (rollover, button.transform.localPosition.y, 0.01f);
		LeanTween.moveLocalX (rollover, -163, 0.01f);
	}

	public void ClickChangeLanguage(){
		switch(lang){
			case "Spanish":
				LocalizationManager.NewLanguage(SystemLanguage.Spanish);
				break;
			case "English":
				LocalizationManager.NewLanguage(SystemLanguage.English);
				break;
			case "Portuguese":
				LocalizationManager.NewLanguage(SystemLanguage.Portuguese);
				break;
			case "French":
				LocalizationManager.NewLanguage(SystemLanguage.French);
				break;
			case "Italian":
				LocalizationManager.NewLanguage(SystemLanguage.Italian);
				break;
			case "Russian":
				LocalizationManager.NewLanguage(SystemLanguage.Russian);
				break;
			case "Turkish":
				LocalizationManager.NewLanguage(SystemLanguage.Turkish);
				break;
			case "Arabic":
				LocalizationManager.NewLanguage(SystemLanguage.Arabic);
				break;
			default:
				LocalizationManager.NewLanguage(SystemLanguage.English);
				break;
		}
		ObvanorLoader.LoadLevel (Application.loadedLevelName);
	}

	int IndexLang(){
		int index = 1;
		switch (LocalizationManager.Language) {
			case SystemLanguage.Spanish :
				index = 6;
				break;
			case SystemLanguage.English :
				index = 1;
				break;
			case SystemLanguage.Portuguese :
				index = 4;
				break;
			case SystemLanguage.French :
				index = 2;
				break;
			case SystemLanguage.Italian :
				index = 3;
				break;
			case SystemLanguage.Russian :
				index = 5;
				break;
			case SystemLanguage.Arabic :
				index = 0;
				break;
			case SystemLanguage.Turkish :
				index = 7;
				break;
			default :
				index = 1;
				break;
		}
		return index;
	}

	public void RateGame(){
		Application.OpenURL ("market://details?id=com.elrador.obvanor");
	}
}
