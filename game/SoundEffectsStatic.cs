/*
 * Keeps the sound effects volume in PlayerPrefs under SoundVolume and pushes it to every
 * AudioSource on each instance.
 */
using UnityEngine;
using System;
 
[RequireComponent (typeof (AudioSource))]
public class SoundEffectsStatic : MonoBehaviour {
	 
	private AudioSource[] sources;
	private static Action SetVolume;

	static float volume = 1f; 
	
	void Awake() {
		sources = GetComponents<AudioSource >();
		SetVolume+=new Action(OnSetVolume); 
	}
	
	void OnDestroy() { 
		SetVolume-=new Action(OnSetVolume);
	}
	
	void OnEnable() {
		OnSetVolume();
	}
	
	void OnSetVolume() {
		for(int i = 0; i < sources.Length; i++){
			sources[i].volume = volume;
		}
	}
	
	public static float Volume {
		get { 
			// Reading goes through the setter, so every read reapplies the stored value to all
			// sources and writes it back to PlayerPrefs.
			return Volume = PlayerPrefs.GetFloat("SoundVolume",1f);
		}
		set {
			volume = value;
			if(SetVolume!=null) SetVolume();
			PlayerPrefs.SetFloat("SoundVolume",value);
		}
	}
}
