/*
 * Applies one shared music volume to every AudioSource on each instance and keeps it in
 * PlayerPrefs under MusicVolume.
 */
using UnityEngine;
using System;

[RequireComponent (typeof (AudioSource))]
public class MusicStatic : MonoBehaviour {

	private AudioSource[] sources;
	private static Action SetVolume;

	static float volume =0;

	void Awake() {
		sources = GetComponents<AudioSource >();
		SetVolume+=new Action(OnSetVolume);
	}

	void OnDestroy() { 
		SetVolume-=new Action(OnSetVolume);
	}

	void OnEnable() {
		volume = Volume;
		OnSetVolume();
	}

	void OnSetVolume() {
		for(int i = 0; i < sources.Length; i++){
			sources[i].volume = volume;
		}
	}

	public static float Volume {
		get { 
			return PlayerPrefs.GetFloat("MusicVolume",1);
		}
		set {
			volume = value;
			if(SetVolume!=null) SetVolume();
			PlayerPrefs.SetFloat("MusicVolume",value);
		}
	}
}
