using UnityEngine;

/// <summary>
/// Spawns and toggles the player's visual effects from gameplay events, all wired in Start. It
/// instantiates the stars and grind effects under their anchors, adds dirt on hard landings, a
/// burst on double jumps, a hit particle on front collisions, turbo emission and a trail that fades
/// in and out with loop impulses.
/// </summary>
public class PlayerParticle : PlayerBase {
    [SerializeField]
	private GameObject stars;
    [SerializeField, Range(0.1f, 10)]
    private float starsTime = 1;
    [SerializeField]
    private GameObject grindAnchor;
    [SerializeField]
	private ParticleSystem collisionParticle;
    [SerializeField, Range(0.1f, 25)]
    private float velocityDirtNeeded = 1;
    [SerializeField]
	private ParticleSystem[] turbo;
    [SerializeField]
    private TrailRenderer trail;
	[SerializeField]
	private GameCustomObvanor custom;

    private LTDescr trailAnim;
	private GameObject grind;

	void Start () {
		GameObject starsEffect;
		starsEffect = Instantiate(GameplayAssets.instance.stars) as GameObject;
		starsEffect.transform.parent = stars.transform;
		starsEffect.transform.localPosition = V3.zero;
		stars.SetActive(false);
		// Each new collision restarts the star timer, so stars stay on for starsTime after the
		// last hit.
		playerFall.frontCollision +=  (collision)=> {
			if (IsInvoking("DeactivateStars"))
				CancelInvoke("DeactivateStars");
			stars.SetActive(true);
			Invoke("DeactivateStars", starsTime);
		};
       
        // Dirt
		groundHit.hitGround += (Vector3 velocity)=> {
			// Dirt appears only when upward velocity reaches velocityDirtNeeded, and is placed 0.1
			// above the hit point.
			if (velocity.y < velocityDirtNeeded) return;

			CreateDirt(groundHit.hit.point + V3.up*0.1f);
        };
		
        grind = Instantiate(GameplayAssets.instance.grind) as GameObject;
        grind.transform.parent = grindAnchor.transform;
        grind.transform.localPosition = V3.left * 0.5f;
        grind.SetActive(false);
		grindRails.StateChange += (s) => {
			// The grind effect is on only in the Grinding state, and leaving the ground also turns
			// it off.
			if (s == GrindRails.State.Grinding) grind.SetActive(true);
			else if (grind.activeSelf) grind.SetActive(false);
        };
		wheelsGrounded.StateChange += (s) => {
			if (s != WheelsGrounded.State.OnGround) if (grind.activeSelf) grind.SetActive(false);
        };

		/*
		 * Player particle: Double jump, collisions and turbo.
		 */
		
		playerJump.jump += (isDouble)=> {
			if (isDouble) {
				// The double-jump effect is created half a unit below the player and destroyed
				// after 2 s.
				GameObject jumpEffect = Instantiate(GameplayAssets.instance.doubleJump) as GameObject;
				jumpEffect.transform.position = transform.position + V3.down * 0.5f;
				Destroy(jumpEffect, 2);
			}
		};

		playerFall.frontCollision += (collision)=> {
			// Uses the first contact point, looks at the player, then rotates 180 degrees on x so
			// the particle faces away from them.
			collisionParticle.transform.position = collision.contacts[0].point;
			collisionParticle.transform.LookAt(transform.position);
			collisionParticle.transform.Rotate(180, 0, 0);
			collisionParticle.Play();
		};

		// Turbo emitters start off and then follow the turbo event.
		for (int i=0; i<turbo.Length; i++)
			turbo[i].enableEmission = false;

		playerMovement.turbo += (inTurbo)=> {
			for (int i=0; i<turbo.Length; i++)
				turbo[i].enableEmission = inTurbo;
		};

        Color color = custom.charColor;
        // The trail takes the character color at half alpha.
        color.a = 0.5f;
        trail.renderer.material.SetColor("_TintColor", color);
        trail.enabled = false;
		
		playerMovement.loopImpulse += (inImpulse)=> {
            // Cancels any running fade so that two tweens never drive trail.time at once.
            if (trailAnim != null) LeanTween.cancel(gameObject, trailAnim.id);

            trail.enabled = true;
			// Trail time tweens from 0 to 1 on entering a loop impulse and from 1 to 0 on leaving;
			// the trail is disabled only when the fade-out ends.
			trailAnim = LeanTween.value(gameObject, (val)=> trail.time = val, inImpulse?0:1, inImpulse?1:0, 0.25f).setOnComplete(()=> {
                if ( ! inImpulse)
					trail.enabled = false;
            });
		};
	}
	
	
	void CreateDirt(Vector3 pos)
    {
        GameObject dirt = Instantiate(GameplayAssets.instance.dirt) as GameObject;
        dirt.transform.position = pos;
        Destroy(dirt, 2);
    } 

	void DeactivateStars() {
		stars.SetActive(false);
	}

}
