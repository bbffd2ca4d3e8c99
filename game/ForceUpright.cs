/*
 * While the wheels are off the ground, rotates the player's rigidbody toward standing upright on
 * the surface below, or on world up when the ground ray hits nothing. It is disabled while a loop
 * impulse is active.
 */
using UnityEngine;

public class ForceUpright : PlayerBase {

	[SerializeField] [Range(0f, 10f)] float strength;

	void Start () {
		playerMovement.loopImpulse += (bool val) => {
			enabled = !val;
		};
	}

	void FixedUpdate () {
		// toda vez que cair bate direito, ajeitar a rampa fica aí
		if (wheelsGrounded.state == WheelsGrounded.State.OnAir) {
			Vector3 dir = (groundHit.hit.collider == null) ? V3.up : groundHit.hit.normal;
			Quaternion targetRot = Quaternion.FromToRotation(V3.up, dir);

			// Turns a strength*fixedDeltaTime share of the way toward the target each step.
			rigidbody.rotation = Quaternion.Slerp(rigidbody.rotation, targetRot, Time.fixedDeltaTime * strength);
		}
	}
}
