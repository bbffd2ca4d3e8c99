/*
 * On click, the button is blocked, squashed to 85% width and 125% height for 0.05 s, and sprung
 * back over 0.2 s. Then it is unblocked and GM.pause is raised if anyone listens.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour 
{
	Vector3 localScale;

	void Start () 
	{
		localScale = transform.localScale;

		BasicButton button = GetComponent<BasicButton>();

		button.onClick += () =>
		{
			button.block = true;

			Vector3 squashScale = localScale;
			squashScale.x *= 0.85f; squashScale.y *= 1.25f;

			LeanTween.scale(gameObject, squashScale, 0.05f).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
			{
				LeanTween.scale(gameObject, localScale, 0.2f).setEase(LeanTweenType.easeOutElastic).setOnComplete(() =>
				{
					button.block = false;

					if(GM.pause != null)
					{
						GM.pause();
					}
				});
			});
		};
	}
}
