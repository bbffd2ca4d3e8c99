/*
 * Scales the object up while its BasicButton is rolled over or pressed and back to its starting
 * scale otherwise. It reacts only through the button's onClick and onStateChange events, which
 * Start subscribes to and OnDestroy removes.
 */
using UnityEngine;

[RequireComponent (typeof (BasicButton))]
public class ButtonAnimaction : MonoBehaviour
{
	BasicButton button;
	Vector3 oScale;
	Vector3 nScale;
	public bool colorToChildren = true;
	public bool noAnim = true;
	
	void Start ()
	{
		button = GetComponent<BasicButton> ();
		button.onClick += OnClick;
		button.onStateChange += OnState;
		oScale = transform.localScale;
		// The enlarged scale is 1.2 times the captured one; a local scale of (1,1,1) grows to
		// (1.2,1.2,1.2) on rollover or press.
		nScale = transform.localScale * 1.2f;
	}
	
	void OnDestroy ()
	{
		
		try {
			button.onClick -= OnClick;
			button.onStateChange -= OnState;
		} catch {
		}
		
	}

	void OnClick ()
	{
		if (noAnim == false) {
			iTween.ScaleTo (gameObject, iTween.Hash ("scale", oScale, "time", 0.1f, "easetype", iTween.EaseType.easeOutElastic));
		} else {
			transform.localScale = oScale;
		}

	}

	void OnState (BasicButton.State state)
	{

		switch (state) {
		case BasicButton.State.RollOver:
		case BasicButton.State.Press:
			
			iTween.ScaleTo (gameObject, iTween.Hash ("scale", nScale, "time", 0.15f, "easetype", iTween.EaseType.easeOutElastic));
			break;
		case BasicButton.State.EndPress:
		case BasicButton.State.RoolOff:
		case BasicButton.State.EndPressRollOver:
		case BasicButton.State.Normal:
			// While button.click is set, the shrink tween is skipped here and OnClick is what
			// returns the object to oScale.
			if (button.click)
				break;
			iTween.ScaleTo (gameObject, iTween.Hash ("scale", oScale, "time", 0.1f, "easetype", iTween.EaseType.easeOutElastic));
			break;
		}
	}
}
