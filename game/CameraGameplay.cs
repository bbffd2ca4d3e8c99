/*
 * Follows the player during play, from GM.startGame until GM.finishGame, placing the camera at the
 * player plus an offset and aiming it slightly ahead along the follower's axes. Two things change
 * the offset's x component: turbo widens it by 1.25, and GM.zoom scales it for a while.
 * CameraCountdown reuses player, offset, follower and GetForward to blend into this camera's pose.
 */
using UnityEngine;

public class CameraGameplay : MonoBehaviour {
	
	public Transform player;
	public Vector3 offset;
	Vector3 useOffset;
	
	[SerializeField] float lerpZ;
	[SerializeField] float lerpY;

	[SerializeField] float forward;
	[SerializeField] float up;
	
	public Transform follower;
	float smothPX, smothPY, smothPZ;
	
	GroundHit playerGround;
	
	void Awake () {
		// Scales the look-ahead by the screen's aspect ratio. For example, 1920x1080 multiplies
		// forward by about 1.78, so wider screens look further ahead.
		forward *= (float)Screen.width / Screen.height;
		enabled = false;
		
		GM.countdown = (System.Action)System.Delegate.Combine(GM.countdown, new System.Action(()=>{
			LeanTween.cancel(gameObject);
		}));
		
		GM.startGame = (System.Action)System.Delegate.Combine(GM.startGame, new System.Action(()=>{
			enabled = true;
		}));
		
		GM.finishGame = (System.Action)System.Delegate.Combine(GM.finishGame, new System.Action(()=>{
			enabled = false;
		}));

		GM.zoom = (System.Action<float, float>)System.Delegate.Combine(GM.zoom, new System.Action<float, float>(Zoom));

		useOffset = offset;
	}
	
	void Start () {
		player = GM.instance.mainPlayer.transform;
		playerGround = GM.instance.mainPlayer.groundHit;

		GM.instance.mainPlayer.playerMovement.turbo += (bool inTurbo)=> {
			CancelInvoke("ReturnNormal");
			// Turbo drops any active zoom and cancels its pending restore, then widens x by 1.25
			// for as long as turbo lasts.
			useOffset = offset;

			if (inTurbo) {
				useOffset.x *= 1.25f;
			}
		}; 
	}
	
	void FixedUpdate () {
		follower.position = player.position;

		Vector3 start = transform.position;
		Vector3 end = player.position + useOffset;
		// Targets the midpoint between the wanted height and the ground below. For example, an end
		// y of 7 over ground at 0 gives 3.5, which softens the camera's response to jumps.
		end.y = (end.y + playerGround.hit.point.y) * 0.5f;

		// Smoothing times scale with the fixed step; x uses 50 steps, which is 1 second at a 0.02
		// s step.
		float x = Mathf.SmoothDamp(start.x, end.x, ref smothPX, Time.fixedDeltaTime * 50f);
		float y = Mathf.SmoothDamp(start.y, end.y, ref smothPY, Time.fixedDeltaTime * lerpY);
		float z = Mathf.SmoothDamp(start.z, end.z, ref smothPZ, Time.fixedDeltaTime * lerpZ);
		
		transform.position = new Vector3(x, y, z);
		
		Vector3 playerPos = player.position;
		playerPos.y = (playerPos.y + playerGround.hit.point.y) * 0.5f;
		transform.rotation = (Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(playerPos - transform.position + GetForward()), 5f * Time.fixedDeltaTime));	
	}

	/// <summary>
	/// Also used by CameraCountdown so that both cameras aim at the same point.
	/// </summary>
	public Vector3 GetForward() {
		return (follower.forward * forward + follower.up * up);
	}
	
	void OnDrawGizmos() {
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(player.TransformPoint(offset), 0.2f);
	}

	void Zoom(float zoom, float time) {
		// Multiplies the current x offset, so a second Zoom before the first has been restored
		// compounds it; for example, 2 then 2 gives 4 times. ReturnNormal restores the base offset
		// after time seconds.
		useOffset.x *= zoom;
		Invoke("ReturnNormal", time);
	}

	void ReturnNormal() {
		useOffset = offset;
	}
}
