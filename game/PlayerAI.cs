/*
 * Steers non-human racers by raycasting the track ahead, and randomly fires their turbo. AI checks
 * start at a random offset and repeat every 0.2 s. When the game starts, the main player stops
 * them and the others begin power-up rolls every 10 s, and finishing the race cancels all of this
 * object's invokes.
 */
using UnityEngine;

public class PlayerAI : PlayerBase {
    private float willTurbo;
	private float willWave;

	void Awake () {
		// The random first delay, under one second, spreads the checks of different racers across
		// frames.
		InvokeRepeating("UpdateAI", Random.value, 0.2f);
		GM.startGame += ()=> {
			if (GM.instance.isMainPlayer(transform))
				CancelInvoke("UpdateAI");
			else
				InvokeRepeating("UpdatePowerUps", 5, 10);
		};
		playerMovement.finish += ()=> CancelInvoke();
	}

	/*
	 * Npc inteligence ♥‿♥
	 */
	void UpdateAI () {
		// No decision is made while jumping is disabled or the racer is hurt, in turbo or in a
		// loop impulse.
		if ( ! playerJump.enabled || playerMovement.inDamage || playerMovement.inTurbo || playerMovement.inLoopImpulse)
			return;

		switch (wheelsGrounded.state) {
			case WheelsGrounded.State.OnGround:
			case WheelsGrounded.State.Unstable:
				RaycastHit rHit;
				// A low forward ray, 12 units long, looks for an obstacle ahead.
				if (Physics.Raycast (transform.position + V3.down*0.75f, V3.forward, out rHit, 12, groundHit.layer)) {
					RaycastHit upperHit;
					if (Physics.Raycast (transform.position + V3.up*1.25f, V3.forward, out upperHit, 12, groundHit.layer)) {
						// 180 minus the angle to the surface normal under 45 means the surface
						// faces back toward the racer, like a wall, so it jumps.
						if ((180 - Vector3.Angle (transform.forward, upperHit.normal)) < 45) {
							playerJump.Jump ();
							break;
						}
					} else if (rHit.distance < 6 && (180 - Vector3.Angle (V3.forward, rHit.normal)) < 45) {
						playerJump.Jump ();
						break;
					}
				}

				// A ray cast down from 2 units ahead checks the ground; a drop of more than 4 onto
				// a slope steeper than 45 degrees, or no ground within 10, means a jump.
				if (Physics.Raycast (transform.position + V3.forward*2, V3.down, out rHit, 10, groundHit.layer)) {
					if (rHit.distance > 4 && (Vector3.Angle (V3.forward, rHit.normal)) > 45) {
						playerJump.Jump ();
					}
				} else {
					playerJump.Jump ();
				}
				break;

			case WheelsGrounded.State.OnAir:
                // In the air it acts only if an air jump is left, and only once upward speed is
                // below 0.5.
                if (playerJump.airJumps < 1) break;
					
				if (rigidbody.velocity.y < 0.5f) {
					RaycastHit res;
					if (Physics.Raycast( transform.position + V3.down*0.75f, V3.forward, out res, 6, groundHit.layer) && (180-Vector3.Angle(transform.forward, res.normal)) < 35 ) {
						playerJump.Jump();
						break;
					}
					
					// Ahead in the air, a jump is taken for a drop over 7 onto a steep slope, or
					// when the only thing found is a surface 5 units down and up to 10 ahead.
					if (Physics.Raycast (transform.position + V3.forward*2, V3.down, out res, 10, groundHit.layer)) {
						if( res.distance > 7 && Vector3.Angle(V3.forward, res.normal) > 45 ) {
			              playerJump.Jump();
			          }
					} else if (Physics.Raycast (transform.position + V3.forward*2 + V3.down*5, V3.forward, out res, 10, groundHit.layer)) {
						playerJump.Jump();
					}
	            }
	        break;
	    }
   	}

	/// <summary>
	/// willTurbo grows by 0.5 each roll, plus 1 when not in first or second place, plus 2 past 80%
	/// of the track.
	/// </summary>
	void UpdatePowerUps() {
		if (properties.position > 1)
			willTurbo += 1;

		if (properties.percentage > 0.8f)
			willTurbo += 2;

		willTurbo += 0.5f;

		// A trailing racer past 80% adds 3.5 per roll, so after two rolls 7 beats a random value
		// from 0 to 99 about 7% of the time; firing resets the score.
		if (willTurbo > Random.Range(0, 100)) {
			willTurbo = 0;
			powerUps.Turbo();
		}
	}

	/// <summary>
	/// Draws the AI's probe rays in the editor and turns each one red when its condition would
	/// trigger.
	/// </summary>
	void OnDrawGizmos() {
		Gizmos.color = Color.white;
		RaycastHit res;
		if (Physics.Raycast (transform.position + V3.down*0.75f, V3.forward, out res, 6, groundHit.layer) && (180-Vector3.Angle(transform.forward, res.normal)) < 45 ) {
			Gizmos.color = Color.red;
		}
		Gizmos.DrawRay( 
			transform.position+V3.down*0.75f, 
			V3.forward*6
		);
		Gizmos.color = Color.white;
		if (Physics.Raycast (transform.position + V3.up * 1.25f, V3.forward, out res, 10, groundHit.layer) && (180 - Vector3.Angle (transform.forward, res.normal)) < 45) {
			Gizmos.color = Color.red;
		}
		Gizmos.DrawRay (transform.position  + V3.up * 1.25f, V3.forward * 10);

		Gizmos.color = Color.white;
		if( ! Physics.Raycast( transform.position + V3.forward*2, 
                           V3.down, 
                           out res,
                           4,
                           groundHit.layer
                )) 
        {
			Gizmos.color = Color.red;
		}
		Gizmos.DrawRay( 
			transform.position + V3.forward * 2,
			V3.down * 4
		);

		Gizmos.color = Color.white;
		if( ! Physics.Raycast( transform.position + V3.forward*4, 
                           V3.down, 
                           5,
                           groundHit.layer)
        ) 
        {
			Gizmos.color = Color.red;
		}
		Gizmos.DrawRay( 
			transform.position + V3.forward * 4,
			V3.down * 5
		);
	}

}
