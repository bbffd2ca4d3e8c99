using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Picks the character's clips from gameplay events. Awake hooks the pre-race presentation and
/// fills a shared greetings list. Start subscribes to movement, jump, grind, fall and power-up
/// events, and moves the character 5 units back so the presentation can walk it forward again. At
/// the end of the game only the main player unsubscribes. Turbo state is kept here and makes jump
/// and grind events keep the turbo clip.
/// </summary>
public class PlayerAnimation : PlayerBase {
    [SerializeField]
	private Animation charAnimation;
    [SerializeField, Range(0, 10)]
    private float presentationDelay;
	private bool onTurbo;
	/// <summary>
	/// Static, so all players draw from one list; each greeting taken is removed so that racers get
	/// different greetings.
	/// </summary>
	private static List<string> greetings;

	void Awake() {
		GM.presetPlayers += StartPresentation;

        // Refilled only when fewer than four remain, which happens after a presentation has used
        // some up.
        if (greetings == null || greetings.Count < 4)
            greetings = new List<string>(new[] {"Greeting", "Greeting2", "Greeting3", "Greeting4"});
	}

	void Start () {
        /*
         * events
         */
        playerMovement.initialImpulse += OnUserImpulse;
        playerMovement.impulse += OnUserImpulse;
        playerMovement.turbo += OnTurbo;
		playerMovement.finish += OnFinish;
		playerMovement.springActive += OnSpring;
        playerJump.jump += OnJump;
		playerJump.falling += OnFalling;
		grindRails.StateChange += OnGrinding;
		playerFall.fallen += OnFallen;
		playerFall.repositioned += OnReposition;
		playerFall.frontCollision += onFrontCollision;
		powerUps.UsePowerUp += OnUsePowerUps;

		transform.position += V3.back*5;
		charAnimation.CrossFade("Idle");

		GM.startGame += OnStartGame;
		GM.finishGame += RemoveEverything;
	}

	/// <summary>
	/// Other players keep their handlers after the game ends.
	/// </summary>
	void RemoveEverything() {
		if ( ! GM.instance.isMainPlayer(transform))
            return;

		playerMovement.initialImpulse -= OnUserImpulse;
        playerMovement.impulse -= OnUserImpulse;
        playerMovement.turbo -= OnTurbo;
		playerMovement.finish -= OnFinish;
        playerJump.jump -= OnJump;
		playerJump.falling -= OnFalling;
		grindRails.StateChange -= OnGrinding;
		playerFall.fallen -= OnFallen;
		playerFall.repositioned -= OnReposition;
		playerFall.frontCollision -= onFrontCollision;
		powerUps.UsePowerUp -= OnUsePowerUps;
	}

	void OnStartGame() {
	}
	/// <summary>
	/// Plays a trick or impulse clip when the character idles on flat ground while moving, then
	/// schedules itself again.
	/// </summary>
	void ImpulseContinuum() {
		float invokeTime = 3;

		if (charAnimation.IsPlaying("Idle") && playerMovement.velocityMagnitude > 0.95f && !playerMovement.finished && wheelsGrounded.state == WheelsGrounded.State.OnGround && groundHit.angle <= 5)
        {
			string anim = "Impulse";

			// Two of the five outcomes pick a trick; the rest keep "Impulse".
			switch(Random.Range(0, 5)) {
				case 0: anim = "Trick_001"; break;
				case 1: anim = "Trick_002"; break;
			}

			charAnimation.CrossFade(anim, 0.1f);
			charAnimation.CrossFadeQueued("Idle");
			
			// On flat ground (angle 0) this is 3, so the next check comes 10 to 13 s later; with
			// no clip played it stays 3.
			invokeTime = (groundHit.angle + 45) / 15;
		}

		Invoke("ImpulseContinuum", Random.value * invokeTime + 10);
	}

	void StartPresentation() {
		// Unsubscribes itself so the presentation runs once per player.
		GM.presetPlayers -= StartPresentation;

		LeanTween.move(gameObject, transform.position + V3.forward*5, 1f).setEase(LeanTweenType.easeInOutQuad).setDelay(presentationDelay).setOnComplete(
			(o)=> {
				int index = Random.Range(0, greetings.Count);
				string animName = greetings[index];
				greetings.RemoveAt(index);

				charAnimation.CrossFade(animName);
			}
		);
	}


    /// <summary>
    /// Animations controller by the user
    /// </summary>
    void OnUserImpulse() {
		charAnimation.CrossFade("Impulse_Start", 0.1f);
        charAnimation.CrossFadeQueued("Idle");
    }
	void OnJump(bool doubleJump) {
		if (onTurbo)
			return;

		// A double jump picks one of two clips at random.
		charAnimation.CrossFade(doubleJump ? (Random.Range(0, 2) == 0 ?  "Double_Jump" : "Double_Jump_002") : "Jump");
	}
	void OnFallen() {
		charAnimation.CrossFade("Fall");
	}
	void onFrontCollision(Collision collision) {
		charAnimation.CrossFade("Fall");
	}
	void OnReposition() {
		OnUserImpulse();
	}
	void OnTurbo(bool activateTurbo) {
		onTurbo = activateTurbo;
		charAnimation.CrossFade(onTurbo ? "Turbo_Loop" : "Idle");
	}
	void OnGrinding(GrindRails.State newGrindState) {
		if (onTurbo)
			return;

		switch (newGrindState) {
			case GrindRails.State.Normal:
				// Returns to Idle only from a slide or jump clip; while falling, Idle is queued
				// behind the current clip instead of cutting it.
				if (charAnimation.IsPlaying("Slide_Loop") || charAnimation.IsPlaying("Slide_F") || charAnimation.IsPlaying("Jump_Down") || charAnimation.IsPlaying("Double_Jump")) {
					if (playerJump.isFalling)
						charAnimation.CrossFadeQueued("Idle");
					else
						charAnimation.CrossFade("Idle");
				}
				break;
			case GrindRails.State.Entering:
				// If the grind state is already Grinding, the intro is skipped.
				charAnimation.CrossFade(grindRails.state == GrindRails.State.Grinding?"Slide_Loop":"Slide_Intro");
				break;
			case GrindRails.State.Grinding:
				charAnimation.CrossFade("Slide_Loop");
				break;
			case GrindRails.State.Exiting:
				charAnimation.CrossFade("Slide_F");
				break;
		}
	}
	void OnUsePowerUps(PowerUps power) {
		switch (power) {
			case PowerUps.Wave:
				charAnimation.CrossFade("Explosion");
				charAnimation.CrossFadeQueued("Idle");
				break;
		}
	}
	void OnSpring() {
		charAnimation.CrossFade(Random.Range(0, 2) == 0 ? "Double_Jump" : "Double_Jump_002");
	}
	/// <summary>
	/// A jump clip is followed by the landing clip, Idle is blended out quickly over 0.1 s, and any
	/// other clip has it queued.
	/// </summary>
	void OnFalling() {
		if (charAnimation.IsPlaying("Jump"))
			charAnimation.PlayQueued("Jump_Down");
		else if(charAnimation.IsPlaying("Idle"))
			charAnimation.CrossFade("Jump_Down", 0.1f);
		else
			charAnimation.CrossFadeQueued("Jump_Down");
	}
	void OnFinish() {
		CancelInvoke("InvokeRepeating");

		StartCoroutine(FinishAnimation(properties.position));
	}


	/// <summary>
	/// Play character animations depending of the position
	/// </summary>
	IEnumerator FinishAnimation(int pos) {
		yield return new WaitForSeconds(0.5f);

		switch (pos) {
			case 0:
				charAnimation.CrossFade("End_1_In");
				charAnimation.CrossFadeQueued("End_1_Loop");
			break;
			case 1:
				charAnimation.CrossFade("End_2");
			break;
			default:
				charAnimation.CrossFade("End_3_In");
				charAnimation.CrossFadeQueued("End_3_Loop");
			break;
		}
	}
}
