/*
 * Multiplies local scale by the screen ratio over proportionX/proportionY, so a 16:9 screen
 * against 3:2 grows it about 18.5%.
 */
using UnityEngine;

public class AspectXY : MonoBehaviour {
	[SerializeField]
	private float proportionX = 3;
	[SerializeField]
	private float proportionY = 2;

	void Start () {
		transform.localScale += transform.localScale * ((float)Screen.width/Screen.height - proportionX/proportionY) * (proportionY/proportionX);
	}
}
