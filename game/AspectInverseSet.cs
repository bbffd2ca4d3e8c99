/*
 * Scales x once by screen height over width, divided by aspect, then removes this component.
 */
using UnityEngine;

public class AspectInverseSet : MonoBehaviour {
	public float aspect = .75f;

	void Start () {
		Vector3 t_tempScale = transform.localScale;
		float __fixAspect = (float)Screen.height/Screen.width;
		t_tempScale.x *= __fixAspect/aspect;
		transform.localScale = t_tempScale;
		Destroy(this);
	}
}
