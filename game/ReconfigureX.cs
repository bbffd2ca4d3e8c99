/*
 * Moves the object along x by how much wider than 3:2 the screen is, so a button keeps to its edge.
 */
using UnityEngine;

public class ReconfigureX : MonoBehaviour {

	public float positionFactor = 1;

	public void Configure () {
		transform.position += Vector3.right * positionFactor * ((float)Screen.width / Screen.height - 1.5f);
	}
}
