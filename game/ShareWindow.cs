/*
 * Slides one panel to y 0 when shown and back to its starting height when hidden, and reports
 * through a static flag whether it is open.
 */
using UnityEngine;

public class ShareWindow : MonoBehaviour {

	private static GameObject instanceGO = null;
	private static ShareWindow instance = null;

	private bool sActive;
	private static Vector3 originalPos = Vector3.zero;

	// Use this for initialization
	void Awake () {
			instanceGO = gameObject;
			instance = this;
			originalPos = gameObject.transform.position;
			instanceGO.SetActive(false);
		  sActive = false;
	}

	
	// Update is called once per frame
	void Update () {
		// A press that ends on nothing, or on an object outside this panel's hierarchy, closes the
		// panel.
		if (Mouse.State == Mouse.States.endPress && (Mouse.GetTouch.endColl == null || !Mouse.GetTouch.endColl.transform.IsChildOf(transform)))
			hide();
	}


	public static void show()
	{
		if(instanceGO!=null)
		{
			instanceGO.SetActive(true);

			iTween.MoveTo(instanceGO,iTween.Hash("y",  0, "easeType", "easeInOutExpo"));
			instance.sActive = true;
		  TutorialBuilder.Hide();
		}
	}

	public static void hide()
	{
		if (instanceGO!=null)
		{
			// iTween calls end by name once the slide finishes, so isActive stays true while the
			// panel is moving back.
			iTween.MoveTo(instanceGO, iTween.Hash("y", originalPos.y, "easeType", "easeInOutExpo", "OnComplete", "end"));
		}
	}

	public void end(){
		gameObject.SetActive(false);
		sActive = false;
	}

	public static bool isActive
	{
		get
		{
			if (instance!=null)
				return instance.sActive;
			return false;
		}
	}

}
