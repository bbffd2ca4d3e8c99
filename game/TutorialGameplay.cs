/*
 * Shows one of three tutorial panels when GM.tutorial raises an index, each only until dismissed
 * once. Which ones were seen is kept in PlayerPrefs keys TG00–TG02. While a panel is up, time runs
 * at 0.001 scale. The button restores time, marks the visible panel as seen, updates
 * GM.tutorialShowed and raises GM.tutorialComplete. Setup also restyles each panel's PauseText
 * child.
 */
using UnityEngine;



public class TutorialGameplay : MonoBehaviour 
{
	[SerializeField]
	GameObject o01;
	[SerializeField]
	GameObject o02;
	[SerializeField]
	GameObject o03;

	[SerializeField]
	ButtonAnimation button;

	[SerializeField]
	AudioClip tutAudio;

	bool tut00, tut01, tut02;

	public void Setup()
	{
		gameObject.SetActive(false);
		OnSetupTexts(o01);
		OnSetupTexts(o02);
		OnSetupTexts(o03);

		GM.tutorial += OnTutorial;
		tut00 = PlayerPrefs.GetInt("TG00", 0) == 1;
		tut01 = PlayerPrefs.GetInt("TG01", 0) == 1;
		tut02 = PlayerPrefs.GetInt("TG02", 0) == 1;
		// True only once all three panels have been dismissed at some point.
		GM.tutorialShowed = tut00 && tut01 && tut02;

		button.onClick += () =>
		{
			Time.timeScale = 1f;

			gameObject.SetActive(false);

			//SoundEffect
			if(SoundEffectsStatic.Volume > 0)
			{
				PlaySound();
			}

			if(o01.activeSelf) 
			{ 
				PlayerPrefs.SetInt("TG00", 1);
				tut00 = true;
			}
			if(o02.activeSelf) 
			{ 
				PlayerPrefs.SetInt("TG01", 1);
				tut01 = true;
			}
			if(o03.activeSelf) 
			{ 
				PlayerPrefs.SetInt("TG02", 1);
				tut02 = true;
			}

			GM.tutorialShowed = tut00 && tut01 && tut02;

			if(GM.tutorialComplete != null)
			{
				GM.tutorialComplete();
			}
		};
	}

	void OnSetupTexts(GameObject g)
	{ 
		TextMesh t = g.transform.FindChild("PauseText").GetComponent<TextMesh>();
		t.lineSpacing = 0.75f;
		t.transform.localPosition = new Vector3(0.47f, 2.71f, 5.4f);
		t.transform.localScale = Vector3.one * 0.066f;
		t.GetComponent<LocalizedText>().maxCharacters = 27;
	}

	void OnTutorial(int index)
	{
		// Indexes other than 0–2 pass these checks and show the panel with all three children
		// hidden.
		if(index == 0 && tut00) 
		{
			return;
		}

		if(index == 1 && tut01) 
		{
			return;
		}

		if(index == 2 && tut02)
		{
			return;
		}

		gameObject.SetActive(true);

		o01.SetActive(index == 0);
		o02.SetActive(index == 1);
		o03.SetActive(index == 2);

		// Time nearly stops; MoneyCounter treats a timeScale below 0.5 as paused and writes its
		// text immediately.
		Time.timeScale = 0.001f;
		if(SoundEffectsStatic.Volume > 0)
		{
			PlaySound();
		}
	}

	void PlaySound()
	{ 
		AudioSource.PlayClipAtPoint(tutAudio, transform.position);
	}
}
