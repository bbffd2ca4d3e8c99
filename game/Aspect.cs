/*
 * Sets the camera aspect to 1.5 in landscape, otherwise 0.75.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class Aspect : MonoBehaviour {

	void Start () {
		if (Screen.height < Screen.width) //LANDSCAPE
			camera.aspect = 1.5f;
		else
			camera.aspect = .75f;
	}
}
