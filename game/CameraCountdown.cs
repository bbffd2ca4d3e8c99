/*
 * Drives the camera during the pre-race countdown and handles the intro letterbox bars and the
 * opening fade. Awake adds handlers to GM's static delegates: introAnimationStart shows the bars,
 * countdown enables this component, and startGame disables it and slides the bars away. While
 * enabled, FixedUpdate blends the camera from the cameraEscape pose toward the pose CameraGameplay
 * aims for. CameraGameplay is itself enabled by startGame, so it takes over from a camera that is
 * already close to its own target.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(CameraGameplay))]
public class CameraCountdown : MonoBehaviour {

    [SerializeField] private GameObject bar01;
    [SerializeField] private GameObject bar02;
    [SerializeField] private GameObject fade;
    [SerializeField] private Transform cameraEscape;

    CameraGameplay cam;
    /// <summary>
    /// Blend factor that starts at zero and grows by 0.25 per second of fixed time. Vector3.Lerp
    /// and Quaternion.Lerp clamp it at 1, so after 4 seconds of countdown the camera holds the end
    /// pose.
    /// </summary>
    float time;

    void Awake() {
        cam = GetComponent<CameraGameplay>();
        // Stays off until GM.countdown fires.
        enabled = false;

        GM.countdown = (System.Action)System.Delegate.Combine(GM.countdown, new System.Action(()=> {
            enabled = true;
        }));
        
        GM.startGame = (System.Action)System.Delegate.Combine(GM.startGame, new System.Action(()=> {
            enabled = false;
        }));

        GM.cameraEscape = cameraEscape;

        GM.introAnimationStart = (System.Action)System.Delegate.Combine(GM.introAnimationStart, new System.Action(()=> {
            bar01.SetActive(true);
            bar02.SetActive(true);
        }));

        GM.startGame = (System.Action)System.Delegate.Combine(GM.startGame, new System.Action(()=> {
            iTween.MoveTo(bar01, iTween.Hash("y", 0.2f, "islocal", true, "time", 1f, "ignoretimescale", true));
            // iTween calls UnableBars by name when the tween completes, so renaming that method
            // stops the bars from being hidden.
            iTween.MoveTo(bar02, iTween.Hash("y", -0.2f, "islocal", true, "time", 1f, "ignoretimescale", true, "oncomplete", "UnableBars", "oncompletetarget", gameObject));
        }));

        StartCoroutine(FadeOut());
    }

    private void UnableBars() {
        bar01.SetActive(false);
        bar02.SetActive(false);
    }

    IEnumerator FadeOut() {
        fade.SetActive(true);

        yield return new WaitForEndOfFrame();

        // Only the alpha of the material's current colour is faded, from its authored value to 0
        // over 3 seconds, and then the fade object is deactivated.
        Color fromC = fade.renderer.material.color;
        Color toC = fromC; toC.a = 0f;

        LeanTween.value(fade, (Color col)=> {
            fade.renderer.material.color = col;
        }, fromC, toC, 3f).setOnComplete(()=> {
            fade.SetActive(false);
        });
    }

	
    void FixedUpdate() {  
		cam.follower.position = cam.player.position;

		Vector3 start = cameraEscape.position;
		Vector3 end = cam.player.position + cam.offset;

		transform.position = Vector3.Lerp(start, end, time);

		Quaternion startRot = cameraEscape.rotation;
		// Aims at the player plus CameraGameplay's forward and up lead, the same aim
		// CameraGameplay uses, so the hand-over doesn't jump.
		Quaternion endRot = Quaternion.LookRotation(cam.player.position - transform.position + cam.GetForward());

		transform.rotation = Quaternion.Lerp(startRot, endRot, time);

		time += Time.fixedDeltaTime * 0.25f;
    }
}
