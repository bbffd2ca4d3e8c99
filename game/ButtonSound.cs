/*
 * Plays a click sound through the sibling button's onClick, using its own AudioSource if
 * playOwnSound is set and the shared ButtonGeneric clip otherwise. Hooking and unhooking run only
 * when the stored music volume is above zero.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(BasicButton))]
public class ButtonSound : MonoBehaviour {

	private BasicButton button;
	public bool playOwnSound;

	void Start () {  
		if(MusicStatic.Volume <= 0f){
			return;
		}
		button = (BasicButton)GetComponent(typeof(BasicButton));
		button.onClick += new System.Action(OnClick); 
	}

	void OnDestroy() {
		if(MusicStatic.Volume <= 0f){
			return;
		}
		if (button!=null && button.onClick!=null) { 
			button.onClick-= new System.Action(OnClick);
		}
	}

	void OnClick() {
		if(playOwnSound) {
			audio.Play();
		} else {
			PlaySound.Play("ButtonGeneric");
		}
	}


}
