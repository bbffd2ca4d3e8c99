/*
 * Connects the player's sound effects to gameplay events on the player components and on GM, and
 * moves the audio listener away and back around falls, continues and the finish. Each sound plays
 * only when MusicStatic.Volume is above zero.
 */
using UnityEngine;
using System.Collections;

public class PlayerSound : PlayerBase {

	[SerializeField] AudioSource grindingEnter, grindingLoop, grindingExit, jump, doubleJump, playerCollision;
	[SerializeField] AudioSource turboWee, turbo, fallGround, initialImpuse, playerlImpuse, spring, loopPlayer;
	[SerializeField] GameObject listener;

	IEnumerator Start () {
		// Handlers are added only after 2 seconds, so events in that window make no sound.
		yield return new WaitForSeconds(2f);

		// collision
		playerFall.frontCollision += delegate(Collision collision) {
			Vector3 audioPosition;
			if (collision.contacts.Length > 0) {
				audioPosition = collision.contacts[0].point;
			} else {
				audioPosition = collision.transform.position;
			}

				// Volume is the diagonal of the collider's bounds clamped to 0..1; for example, a
				// size of (0.3, 0.4, 0) gives 0.5.
				if (MusicStatic.Volume > 0f) 
					AudioSource.PlayClipAtPoint(GameplayAssets.instance.playerCollSoundWood, audioPosition, Mathf.Clamp01(collision.collider.bounds.size.magnitude));
				if (MusicStatic.Volume > 0f) 
					playerCollision.Play();
		};

		// grind rails
		grindRails.StateChange += delegate(GrindRails.State state) {
			switch (state) {
				case GrindRails.State.Entering:
				if (MusicStatic.Volume > 0f) 
					grindingEnter.Play();
				break;

				case GrindRails.State.Grinding:
				// Rewinds the loop so that each grind starts from the beginning of the clip.
				grindingLoop.time = 0f;
				if (MusicStatic.Volume > 0f) 
					grindingLoop.Play();
				break;

				case GrindRails.State.Exiting:
				grindingLoop.Stop();
				if (MusicStatic.Volume > 0f) 
					grindingExit.Play();
				break;

				case GrindRails.State.Normal:
				default:
				if (MusicStatic.Volume > 0f) 
					grindingLoop.Stop();
				break;
			}
		};
		
		// jump sound
		playerJump.jump += delegate(bool doubleJump) {
			if (MusicStatic.Volume > 0f) 
				jump.Play();
		};

		// impulso inicial
		playerMovement.initialImpulseDelayed += delegate {
			if (MusicStatic.Volume > 0f) 
				initialImpuse.Play();
		};

		wheelsGrounded.StateChange += delegate(WheelsGrounded.State wheelState) {
			// GrindRails adds its handler to this event in Awake, before this one, and multicast
			// delegates run in order. So a landing on a rail already reads Entering here and skips
			// the landing sound.
			if (wheelState == WheelsGrounded.State.OnGround && grindRails.state == GrindRails.State.Normal) {
				if (MusicStatic.Volume > 0f) {
					fallGround.Play();
				}
			}
		};

		
		// spring prop
		foreach (GameplayAssets.Pair pair in GameplayAssets.instance.propulsion) {
			if (pair.name == null)
				continue;
			
			if (pair.name.Equals(Application.loadedLevelName)) {
				spring.clip = pair.clip;
			}
		}
		playerMovement.springActive += delegate {
			if (MusicStatic.Volume > 0f) 
				spring.Play();
		};
		
		GM.finishGame += delegate {
			// Raises the listener 100 units over 5 s; continueGame cancels any listener tween
			// still running and brings it back to 0 over 2 s.
			if (listener != null)
				LeanTween.moveLocalY(listener, 100f, 5f);
		};
		
		playerFall.repositioned += delegate {
			if (listener != null)
				LeanTween.moveLocalY(listener, 100f, 2f);
		};
		
		GM.continueGame += delegate {
			if (listener != null) {
				if (LeanTween.isTweening(listener))
					LeanTween.cancel(listener);
				LeanTween.moveLocalY(listener, 0f, 2f);
			}
		};
		
		playerMovement.turbo += delegate(bool inTurbo) {
			if (inTurbo) {
				if (MusicStatic.Volume > 0f) 
					turbo.Play();
			}				

		};
		
		playerMovement.loopImpulse += delegate(bool inLoop) {
		};
	}
}
