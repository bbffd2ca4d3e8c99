/*
 * Takes over the camera when the game finishes. On GM.finishGame it jumps to a point beside the
 * player and enables itself, and from then on it eases toward a player-relative offset while
 * turning to face the player.
 */
using UnityEngine;

public class CameraFinish : MonoBehaviour {

	[SerializeField] Transform player;
	[SerializeField] Vector3 offset;
	[SerializeField] [Range(0.1f, 10f)] float speedMove;
	[SerializeField] [Range(0.1f, 25f)] float speedRotate;

	void Start() {
		player = GM.instance.mainPlayer.transform;
		enabled = false;
		


		GM.finishGame = (System.Action)System.Delegate.Combine(GM.finishGame, new System.Action(()=> {
			// offset is in the player's local space but the extra (2, 0.5, -2) is in world space,
			// so the camera starts displaced and drifts in.
			transform.position = player.TransformPoint(offset) + new Vector3(2f, .5f, -2f);
			transform.rotation = Quaternion.LookRotation(player.position - transform.position);
			enabled = true;
		}));
	}

	void FixedUpdate() {
		Vector3 start = transform.position;
		Vector3 end = player.TransformPoint(offset);
		// Covers a fixed share of the remaining gap each step; for example, a 0.02 s step with
		// speedMove 5 covers 10 percent, so the camera approaches the target without landing on it
		// exactly.
		transform.position = Vector3.Lerp(start, end, Time.fixedDeltaTime * speedMove);

		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(player.position - start), Time.fixedDeltaTime * speedRotate);
	}

	void OnDrawGizmos() {
		Gizmos.color = Color.blue;
		Gizmos.DrawSphere(player.TransformPoint(offset), 0.2f);
	}
}
