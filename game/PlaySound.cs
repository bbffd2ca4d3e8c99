/*
 * Plays named clips from Resources/Audio through one lazily created AudioSource that survives
 * scene loads, at half the stored sound effects volume.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlaySound {
	
	private static Dictionary<string,AudioClip> clips = new Dictionary<string, AudioClip>(20);
	private static AudioSource audio=null;

	public static void Play(string name) {
		// Each name is loaded only once; a failed load stays cached as null.
		if(!clips.ContainsKey(name)) {
			clips.Add(name,Resources.Load("Audio/"+name,typeof(AudioClip)) as AudioClip);
		}
		if(audio==null) {
			GameObject source = new GameObject("PlaySound",new System.Type[]{typeof(AudioSource)});
			GameObject.DontDestroyOnLoad(source);
			audio = source.GetComponent<AudioSource>();
		}
		audio.PlayOneShot(clips[name],SoundEffectsStatic.Volume*0.5f);
	}
}
