/*
 * Sets every AudioSource on each instance to a shared in-game factor times the stored sound
 * effects volume. The factor is not saved and starts at 0, so the sources are silent until Volume
 * is set.
 */
using UnityEngine;
using System;

public class SoundEffectInGame : MonoBehaviour {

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
		OnSetVolume();
	}
	
	void OnSetVolume() {
		for(int i = 0; i < sources.Length; i++){
			sources[i].volume = volume*SoundEffectsStatic.Volume;
		}
	}
	
	public static float Volume {
		get { 
			return volume;
		}
		set {
			volume = value;
			if(SetVolume!=null) SetVolume();
		}
	}
}
