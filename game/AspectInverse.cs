/*
 * Rescales this object's x axis once at start to make up for the screen differing from a 3:2
 * landscape or 3:4 portrait reference.
 */
using UnityEngine;

public class AspectInverse : MonoBehaviour {
	public void Start () {
		Vector3 t_tempScale = transform.localScale;
		
		if (Screen.height < Screen.width) //LANDSCAPE
		{
			float __refAspect = 2f/3f;
			float __fixAspect = (float)Screen.height/Screen.width;
			// A 1920x1080 screen gives 0.5625 / 0.667, so x shrinks to about 0.84.
			t_tempScale.x *= __fixAspect/__refAspect;
		}
		else
		{
			float __refAspect = .75f;
			float __fixAspect = (float)Screen.width/Screen.height;
			t_tempScale.x *= __refAspect/__fixAspect;
		}
		
		transform.localScale = t_tempScale;
	}
}
