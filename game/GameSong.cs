/*
 * Plays music through the AudioSource components on this object, reached by static methods via a
 * single instance. A song request is clamped to the songs array and reuses a source already
 * playing a clip of the same name. Otherwise it goes to the first idle source, and if every source
 * plays something else, the request is dropped.
 */
using UnityEngine;

public class GameSong : MonoBehaviour {

	private AudioSource[] sources;
	public AudioClip[] songs;
	public float speed = 1f;
	private int index = -1;

	private static GameSong instance = null;

	void Awake()
	{
		sources = gameObject.GetComponents<AudioSource> ();

		for (int i = 0; i < sources.Length; i++) {
			sources[i].volume = SoundEffectsStatic.Volume;
		}

		// With no source the object is destroyed and instance cleared, so every static call
		// returns at once.
		if (sources.Length == 0) {
				Destroy (gameObject);
				Destroy (this);
				instance = null;
				return;
		}

		instance = this;
	}
	
	void Update () {
		for (int i = 0; i < sources.Length; i++) {
			// Any source at zero or lower volume is stopped.
			if(sources[i].volume <= 0) {
				sources[i].Stop();
			}
		}
	}

	public static void PlaySound(int songIndex)
	{
		if (instance == null) {
			return;
		}
			
		// Clamps out-of-range requests, e.g. 5 with three songs becomes 2 and -1 becomes 0.
		if (songIndex < 0)
			songIndex = 0;
		else if (songIndex >= instance.songs.Length)
			songIndex = instance.songs.Length - 1;
		
		if(instance.songs[songIndex] == null)
			return;

		for (int i = 0; i < instance.sources.Length; i++) {
			AudioSource s = instance.sources[i];
			if(s.isPlaying){
				if(s.clip.name == instance.songs[songIndex].name){
					instance.index = i;

					break;
				}
				continue;
			}
			
			instance.index = i;
			s.clip = instance.songs[songIndex];
			s.loop = true;
			if(MusicStatic.Volume > 0)
				s.Play();
			break;
		}
	}

	public static void PlaySoundOnce(int songIndex)
	{
		if (instance == null) {
			return;
		}
		
		if (songIndex < 0)
			songIndex = 0;
		else if (songIndex >= instance.songs.Length)
			songIndex = instance.songs.Length - 1;
		
		if(instance.songs[songIndex] == null)
			return;
		
		for (int i = 0; i < instance.sources.Length; i++) {
			AudioSource s = instance.sources[i];
			if(s.isPlaying){
				if(s.clip.name == instance.songs[songIndex].name){
					instance.index = i;
					break;
				}
				continue;
			}
			
			instance.index = i;
			s.clip = instance.songs[songIndex];
			s.loop = false;
			if(MusicStatic.Volume > 0)
				s.Play();
			break;
		}
	}

	public static void FadeOutAll()
	{
		if (instance == null) {
			return;
		}

		instance.index = -1;
	}

}
