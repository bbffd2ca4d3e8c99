/*
 * Plays three music stages (intro, level and end), each on its own AudioSource added at runtime,
 * and fades between them on GM game events. Awake starts the intro, startGame fades it out and
 * starts the looping level track, and finishGame fades that out and starts the end track. The
 * pause, unpause, reposition and continue events fade only the level track. Every fade uses
 * LeanTween with estimated time so it keeps running while time is scaled to zero, and the music
 * volume tops out at 0.2.
 */
using UnityEngine;

public class LevelMusic : MonoBehaviour {

	[SerializeField] private AudioClip startMusic;
	[Range(0f, 5f)]
	[SerializeField] private float startMusicFadeIn;
	[Range(0f, 5f)]
	[SerializeField] private float startMusicFadeOut;

	[SerializeField] private AudioClip levelMusic;
	[Range(0f, 5f)]
	[SerializeField] private float levelMusicFadeIn;
	[Range(0f, 5f)]
	[SerializeField] private float levelMusicFadeOut;

	[SerializeField] private AudioClip endMusic;
	[Range(0f, 5f)]
	[SerializeField] private float endMusicFadeIn;

	private AudioSource start;
	private AudioSource level;
	private AudioSource end;
	
	/// <summary>
	/// These also serve as flags that a source exists: each stays null when its clip is unset, and
	/// the handlers check them before touching start or level.
	/// </summary>
	private LTDescr startAnim;
	private LTDescr levelAnim;
	
	void Awake () {
		OnIntroAnimation();
	}

	void Start () {
		GM.startGame = (System.Action)System.Delegate.Combine(GM.startGame, new System.Action(OnStartGame));
		GM.finishGame = (System.Action)System.Delegate.Combine(GM.finishGame, new System.Action(OnFinishGame));
		
		// eventos de pausa
		GM.pause = (System.Action)System.Delegate.Combine(GM.pause, new System.Action(() => {
			// Cancels the running level fade first so that two tweens don't fight over the volume.
			if (levelAnim != null) {
				levelAnim.cancel();
				// Pause fades from 0.2 to 0 and unpause from 0 to 0.2, both using
				// levelMusicFadeOut as the duration.
				levelAnim = LeanTween.value(gameObject, val => {
					level.volume = val;
				}, 0.2f, 0f, levelMusicFadeOut).setUseEstimatedTime(true);
			}
		}));

		GM.unpause = (System.Action)System.Delegate.Combine(GM.unpause, new System.Action(() => {
			if (levelAnim != null) {
				levelAnim.cancel();
				levelAnim = LeanTween.value(gameObject, val => {
					level.volume = val;
				}, 0f, 0.2f, levelMusicFadeOut).setUseEstimatedTime(true);
			}
		}));
		
		GM.instance.mainPlayer.playerFall.repositioned += () => {
			if (levelAnim != null) {
				levelAnim.cancel();
				levelAnim = LeanTween.value(gameObject, val => {
					level.volume = val;
				}, 0.2f, 0f, levelMusicFadeOut).setUseEstimatedTime(true);
			}
		};

		GM.continueGame = (System.Action)System.Delegate.Combine(GM.continueGame, new System.Action(() => {
			if (levelAnim != null) {
				levelAnim.cancel();
				levelAnim = LeanTween.value(gameObject, val => {
					level.volume = val;
				}, 0f, 0.2f, levelMusicFadeOut).setUseEstimatedTime(true);
			}
		}));
	}

	private void OnIntroAnimation() {
		if (startMusic == null) {
			return;
		}

		start = gameObject.AddComponent<AudioSource>();
		start.playOnAwake = false;
		start.volume = 0f;
		start.loop = false;
		start.clip = startMusic;
		
		// A source is played only when MusicStatic.Volume is above zero, but its volume tween runs
		// either way.
		if (MusicStatic.Volume > 0f) {
			start.Play();
		}

		startAnim = LeanTween.value(gameObject, val => {
			start.volume = val;
		}, 0f, 0.2f, startMusicFadeIn).setUseEstimatedTime(true);
	}

	private void OnStartGame() {
		if (startAnim != null) {
			startAnim.cancel();
			LeanTween.value(gameObject, val => {
				start.volume = val;
			}, 0.2f, 0f, startMusicFadeOut).setOnComplete(()=>{
				// Destroys only the AudioSource component once the fade ends, not the GameObject
				// that holds all three sources.
				GameObject.Destroy(start);
			}).setUseEstimatedTime(true);
		}
		
		if (levelMusic != null) {
			level = gameObject.AddComponent<AudioSource>();
			level.playOnAwake = false;
			level.volume = 0f;
			level.loop = true;
			level.clip = levelMusic;
			
			if (MusicStatic.Volume > 0f) {
				level.Play();
			}
			
			levelAnim = LeanTween.value(gameObject, val => {
				level.volume = val;
			}, 0f, 0.2f, levelMusicFadeIn).setUseEstimatedTime(true);
		}
	}

	private void OnFinishGame() {
		if (levelAnim != null) {
			levelAnim.cancel();
			levelAnim = LeanTween.value(gameObject, val => {
				level.volume = val;
			}, 0.2f, 0f, levelMusicFadeOut).setOnComplete(()=>{
				GameObject.Destroy(level);
			}).setUseEstimatedTime(true);
		}
		
		if (endMusic != null) {
			end = gameObject.AddComponent<AudioSource>();
			end.playOnAwake = false;
			end.volume = 0f;
			end.loop = false;
			end.clip = endMusic;
			
			if (MusicStatic.Volume > 0f) {
				end.Play();
			}
			
			LeanTween.value(gameObject, val => {
				end.volume = val;
			}, 0f, 0.2f, endMusicFadeIn).setUseEstimatedTime(true);
		}
	}
}
