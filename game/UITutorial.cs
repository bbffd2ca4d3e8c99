/*
 * Shows each tutorial panel at most once, recording it under a key such as "UITutorial-Skates" in
 * CryptoPlayerPrefs. Show springs the chosen panel in, fades the background to half opacity and
 * locks MouseUpdate. OnClickOkay reverses this and unlocks input once the fade ends.
 */
using UnityEngine;

public class UITutorial : MonoBehaviour
{
	public enum Tutorial
	{
		Skates,
		Costumes,
		Play
	}

	//// TUTORIAL ////
	private Tutorial onTutorial;
	
	#region REFERENCES
	[SerializeField]
	private UIWidget widgetLeft;
	[SerializeField]
	private GameObject tutSkates;
	[SerializeField]
	private GameObject tutCostumes;
	[SerializeField]
	private GameObject tutPlay;
	/// <summary>
	/// Show sets this field and OnClickOkay clears it when it finishes, so OnClickOkay needs a
	/// preceding Show.
	/// </summary>
	private GameObject generic;
	[SerializeField]
	private UI2DSprite BG;
	#endregion

	/// <summary>
	/// Scratch colour reused by both fade callbacks.
	/// </summary>
	private Color c;

	public void SetAnchors()
	{
		widgetLeft.ResetAndUpdateAnchors();
	}

	public void Show(Tutorial tutorial)
	{
		if(CryptoPlayerPrefs.HasKey("UITutorial-" + tutorial))
		{
			return;
		}

		onTutorial = tutorial;

		switch(onTutorial)
		{
			case Tutorial.Costumes:
				generic = tutCostumes;
				break;
			case Tutorial.Play:
				generic = tutPlay;
				break;
			case Tutorial.Skates:
				generic = tutSkates;
				break;
		}

		NGUITools.SetActive(generic, true);
		
		generic.transform.localScale = Vector3.zero;
		LeanTween.scale(generic, Vector3.one, 0.5f).setEase(LeanTweenType.easeSpring).setUseEstimatedTime(true).setDelay(0.25f);
		
		NGUITools.SetActive(gameObject, true);
		MouseUpdate.Locked = true;

		LeanTween.value(gameObject, (v)=>{
			c = BG.color; c.a = v;
			BG.color = c;
		}, 0f, 0.5f, 0.5f).setUseEstimatedTime(true);

		// The key is written as the panel opens, so quitting before pressing Okay still counts the
		// tutorial as shown.
		CryptoPlayerPrefs.SetInt("UITutorial-" + onTutorial, 1);
	}

	public void OnClickOkay()
	{
		LeanTween.scale(generic, Vector3.zero, 0.5f).setEase(LeanTweenType.easeSpring).setUseEstimatedTime(true);
		LeanTween.value(gameObject, (v)=>{
			c = BG.color; c.a = v;
			BG.color = c;
		}, 0.5f, 0f, 0.5f).setOnComplete(()=>{
			MouseUpdate.Locked = false;
			NGUITools.SetActive(generic, false);
			generic = null;

			NGUITools.SetActive(gameObject, false);
		}).setUseEstimatedTime(true);
	}
}
