/*
 * Scrolls the credits transform t vertically at speed units per second. Touches drag it, and the
 * back button or Android's Escape key returns to the menu.
 */
using UnityEngine;
using System.Collections;

public class Credits : MonoBehaviour {

	public float speed;
	public Transform t;
	public float textNormalSpeed;

	private static bool canPress;
	public BasicButton backButton;

	private static Credits instance = null;

	void Awake(){
		instance = this;
	}

	public static void startCredits(){
		if (instance == null)
			return;

		instance.StartCoroutine(instance.wait());
		// canPress is static and lets one back action through per startCredits call.
		canPress = true;
	}

	IEnumerator wait(){
		yield return new WaitForSeconds(0.9f);
		instance.t.localPosition = new Vector3(0,-17,0);
	}

	void Start () {
		speed = textNormalSpeed;
	}
	
	// Update is called once per frame
	void Update () {
		float y;
		t.localPosition = new Vector3 (0, (y = t.localPosition.y + speed * Time.deltaTime), 0);

		// Wraps the scroll: passing y 37 jumps to -15, and falling below -20 jumps to 10, so
		// scrolling loops either way.
		if (y > 37) {
			t.localPosition = new Vector3 (0, -15, 0);
		}
		if (y < -20) {
			t.localPosition = new Vector3 (0, 10, 0);
		}

		foreach (Touch touch in Input.touches) {
			switch (touch.phase) {
			case TouchPhase.Began:
				// Speed follows the finger: a frame delta of 3 gives 6 until the touch ends.
				speed = touch.deltaPosition.y * 2;
				break;
			case TouchPhase.Moved:
				speed = touch.deltaPosition.y * 2;
				break;
			case TouchPhase.Stationary:
				speed = touch.deltaPosition.y * 2;
				break;
			case TouchPhase.Ended:
				speed = textNormalSpeed;
				break;
			}
		}

		if (canPress) {
			if (backButton.click) {
					canPress = false;
					ClickMenu.gotoMenu ();
			}
			if (Application.platform == RuntimePlatform.Android && Input.GetKey (KeyCode.Escape)) {
					ClickMenu.gotoMenu ();
					canPress = false;
			}
		}
	}
}
