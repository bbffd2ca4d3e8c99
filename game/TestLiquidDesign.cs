/*
 * Sets local x to camera aspect over 0.75, e.g. 4:3 gives 1.78.
 */
using UnityEngine;

public class TestLiquidDesign : MonoBehaviour {
	Vector3 pos;
	void Start ()
	{
		pos = transform.localPosition;
		pos.x = Camera.main.aspect/0.75f;
		transform.localPosition = pos;
		//width=1024 / height=600
		Debug.Log(Mathf.Sqrt(Mathf.Pow(1024, 2) + Mathf.Pow(600, 2)) / 7);
	}
}
