/*
 * Plays the character's entry and exit on the score screen. Start records the resting position and
 * moves the character 10 units left, so EnterCharacter can tween it back over half a second. When
 * that tween ends, the clip follows the main player's final position: first and second place get
 * their own clips, and any other position shares the third-place pair. ExitCharacter hops the
 * character up and then drops it 8 units below its resting spot while playing the jump clips.
 */
using UnityEngine;

public class CharacterEndAnimationScore : MonoBehaviour {
    public Animation character;

    private Vector3 oPos;

	void Start () {
        oPos = character.transform.position;
        character.transform.position += V3.left * 10;
    }

    public void EnterCharacter() {
        LeanTween.move(
            character.gameObject, 
            oPos, 
            0.5f
        )
        .setEase(LeanTweenType.easeOutQuad)
        .setOnComplete(()=> {
            // Positions are zero-based, so 0 is first place.
            switch (GM.instance.mainPlayer.properties.finalPosition)
            {
                case 0:
                        character.CrossFade("End_1_In");
                        character.CrossFadeQueued("End_1_Loop");
                    break;
                case 1:
                        character.CrossFade("End_2");
                    break;
                default:
                        character.CrossFade("End_3_In");
                        character.CrossFadeQueued("End_3_Loop");
                    break;
            }
        });
    }

    public void ExitCharacter() {
        // The short hop up starts at 0.1 s and ends at 0.28 s, just before the fall tween starts
        // at 0.3 s.
        LeanTween.move(
            character.gameObject,
            oPos+V3.up, 
            0.18f
        ).setEase(LeanTweenType.easeOutQuad)
        .setDelay(0.1f);
        LeanTween.move(
            character.gameObject,
            oPos+V3.down*8, 
            0.5f
        ).setEase(LeanTweenType.easeInQuad)
        .setDelay(0.3f);
        character.CrossFade("Jump", 0.2f);
        character.CrossFadeQueued("Jump_Down");
    }
}
