/*
 * Rescales the object once at start by screen width/height over aspect; a 1920x1080 screen with
 * 1.6 gives about 1.11.
 */
using UnityEngine;

public class AspectY : MonoBehaviour {

	public float aspect = 1.6f;

	void Start() {
		Vector3 scale = transform.localScale;
		float relativeAspect = (float)Screen.width/Screen.height;
		scale*=relativeAspect/aspect;
		transform.localScale = scale; 
	}

}
