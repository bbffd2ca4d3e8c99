/*
 * Keeps a single music source alive across scene loads and destroys later copies. On each load it
 * plays only in the scenes listed in MusicInLevels.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class UIMusic : MonoBehaviour 
{
	private static UIMusic uiMusic;
	private AudioSource myAudio;
	[SerializeField]
	private string[] MusicInLevels;
	
	void Awake()
	{
		if(uiMusic == null)
		{
			uiMusic = this;
            myAudio = uiMusic.GetComponent<AudioSource>();
			DontDestroyOnLoad(uiMusic);
		}
		else
		{
			Destroy(this.gameObject);
		}
	}

	void OnLevelWasLoaded()
	{
		if(uiMusic != this)
		{
			return;
		}

        for (int i = 0; i < MusicInLevels.Length; i++)
        {
            if (MusicInLevels[i] == Application.loadedLevelName)
            {
                // Music that is already playing continues without restarting when moving between
                // listed scenes.
                if (!myAudio.isPlaying)
                {
                    myAudio.Play();
                }
                return;
            }
        }

        myAudio.Stop();
	}
}
