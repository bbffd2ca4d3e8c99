/*
 * Pause overlay driven by GM.pause. OnPause shows the menu, stops time, fades in the backdrop and
 * light, and brings in the animated parts. Play hides them and grows the countdown sprite.
 * Countdown then chains itself through each light fade to show 3, 2, 1; at the end it hides the
 * menu, restores time, raises GM.unpause and adds the real paused time to pausedTime. Retry and
 * Cancel restore timeScale and load a level. All tweens use estimated time because timeScale is 0
 * meanwhile.
 */
using UnityEngine;
using System;

public class PauseMenu : MonoBehaviour 
{
	[SerializeField]
	BasicButton play;

	[SerializeField]
	BasicButton retry;

	[SerializeField]
	BasicButton cancel;

	[SerializeField]
	Renderer back;

	[SerializeField]
	Renderer lightRender;

	[SerializeField]
	ShowAndHideIgnore[] anims;

	[SerializeField]
	GameObject countdownSprite;

	[SerializeField]
	TextMesh countdown;

	[SerializeField]
	Renderer lightCountdown;

	[SerializeField]
	AudioSource countdownAudio;

	/// <summary>
	/// Next number Countdown shows, reset to 3 on each pause.
	/// </summary>
	int count = 3;

	/// <summary>
	/// Real milliseconds spent paused in this level, summed across pauses and reset by Setup.
	/// </summary>
	public static int pausedTime {get; private set;}

	int initTime;

	public void Setup()
	{
		// Setup must run once before pausing; it ends by deactivating the menu, and OnPause
		// reactivates it.
		GM.pause += OnPause;
		pausedTime = 0;
		Vector3 oScale = countdownSprite.transform.localScale;

		//Buttons
		LeanTween.rotateZ(play.gameObject, 15, 1).setEase(LeanTweenType.punch).setLoopClamp().setUseEstimatedTime(true);
		LeanTween.rotateZ(retry.gameObject, 15, 1).setEase(LeanTweenType.punch).setLoopClamp().setUseEstimatedTime(true);
		LeanTween.rotateZ(cancel.gameObject, 15, 1).setEase(LeanTweenType.punch).setLoopClamp().setUseEstimatedTime(true);

		//Play
		play.onClick += () =>
		{
			for(int i = 0; i < anims.Length; i++)
			{
				anims[i].Hide(false);
			}

			LeanTween.value(lightRender.gameObject, (float val)=>
			{
				Color c = lightRender.material.color;
				c.a = val;
				lightRender.material.color = c;
			},1f, 0f, 0.5f).setUseEstimatedTime(true).setEase(LeanTweenType.easeInQuad);

			countdownSprite.SetActive(true);
			countdownSprite.transform.localScale = V3.zero;
			LeanTween.scale(countdownSprite, oScale, 0.5f).setUseEstimatedTime(true).setEase(LeanTweenType.easeSpring).setOnComplete(Countdown);
		};

		//Retry
		retry.onClick += () =>
		{
			Time.timeScale = 1f;
			ObvanorLoader.LoadLevel(Application.loadedLevelName);
		};

		//Cancel
		cancel.onClick += () =>
		{
			Time.timeScale = 1f;
			IM.StarsIn = IM.StartPoint.TV;
			ObvanorLoader.LoadLevel("GameMode");
		};

		gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		GM.pause -= OnPause;
	}

	void OnPause()
	{
		// A second pause while the menu is already open is ignored.
		if(gameObject.activeSelf) return;

		gameObject.SetActive(true);
		Time.timeScale = 0f;

		// TickCount counts real milliseconds, unaffected by timeScale.
		initTime = Environment.TickCount;

		Color c = back.material.color;
		c.a = 0f;
		back.material.color = c;

		c = lightRender.material.color;
		c.a = 0f;
		lightRender.material.color = c;

		LeanTween.value(back.gameObject, (float val)=>
		{ 
			c = back.material.color;
			c.a = val;
			back.material.color = c;
		}, 0f, 0.5f, 0.5f).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutQuad);

		LeanTween.value(lightRender.gameObject, (float val)=>
		{ 
			c = lightRender.material.color;
			c.a = val;
			lightRender.material.color = c;
		}, 0f, 1f, 1.5f).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutQuad);

		for(int i = 0; i < anims.Length; i++)
		{
			anims[i].Hide(true);
			anims[i].Show(false);
		}

		countdownSprite.SetActive(false);
		count = 3;
		countdown.text = count.ToString();
	}

	/// <summary>
	/// Trace: the first call shows "3" and sets count to 2; the light fade then shows "2" and sets
	/// 1. The third call starts the backdrop fade and sprite shrink, shows "1" and sets 0. The
	/// fourth call returns, ending the chain.
	/// </summary>
	void Countdown()
	{
		if(count == 1)
		{
			LeanTween.value(back.gameObject, (float val)=>
			{ 
				Color c = back.material.color;
				c.a = val;
				back.material.color = c;
			}, 0.5f, 0f, 1f).setUseEstimatedTime(true).setEase(LeanTweenType.easeInQuad).setOnComplete(() =>
			{
				gameObject.SetActive(false);
				Time.timeScale = 1f;

				if(GM.unpause != null)
				{
					GM.unpause();
				}

				// Adds this pause's real duration, e.g. 4200 ms from pause to the end of the
				// backdrop fade.
				pausedTime += (Environment.TickCount - initTime);
			});
			LeanTween.scale(countdownSprite, V3.zero, 1f).setUseEstimatedTime(true).setEase(LeanTweenType.easeInExpo);
		}

		if(count == 0) 
		{
			return;
		}

		if(MusicStatic.Volume > 0)
		{
			countdownAudio.Play();
		}

		LeanTween.value(lightCountdown.gameObject, (float val)=>
			{
				Color c = lightCountdown.material.color;
				c.a = val;
				lightCountdown.material.color = c;
			},1f, 0f, 1f).setUseEstimatedTime(true).setEase(LeanTweenType.easeInExpo).setOnComplete(Countdown);

		countdown.text = count.ToString();
		count--;
	}


}
