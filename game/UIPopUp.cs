/*
 * A pop-up window: Show grows it from nothing and Hide shrinks it away, then deactivates it, so the
 * scripts beside it get OnEnable/OnDisable. Both take an optional delay and run on the unscaled
 * clock, so the pop-up also works while the game is paused. Setup sets the animation time and
 * hides it at once; time is what callers wait before acting after Hide.
 */
using UnityEngine;

public class UIPopUp : MonoBehaviour
{
	public float time = 0.25f;

	public void Setup(float time)
	{
		this.time = time;
		LeanTween.cancel(gameObject);
		transform.localScale = Vector3.zero;
		gameObject.SetActive(false);
	}

	public void Show()
	{
		Show(0f);
	}

	public void Show(float delay)
	{
		LeanTween.cancel(gameObject);
		transform.localScale = Vector3.zero;
		gameObject.SetActive(true);
		LeanTween.scale(gameObject, Vector3.one, time).setDelay(delay).setEase(LeanTweenType.easeSpring).setUseEstimatedTime(true);
	}

	public void Hide()
	{
		Hide(0f);
	}

	public void Hide(float delay)
	{
		LeanTween.cancel(gameObject);
		LeanTween.scale(gameObject, Vector3.zero, time).setDelay(delay).setEase(LeanTweenType.easeInBack).setUseEstimatedTime(true).setOnComplete(() => {
			gameObject.SetActive(false);
		});
	}
}
