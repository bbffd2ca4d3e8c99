/*
 * Pushes the camera back along local z and changes the field of view while the player's loop
 * impulse is active, then eases both back afterwards. OnImpulse only sets the targets, and
 * LateUpdate moves the field of view and local z toward them every frame.
 */
using UnityEngine;

public class CameraOffset : MonoBehaviour {

    [SerializeField] [Range(0f, 20f)] private float speed;

    [SerializeField] private Camera gameCamera;
    [SerializeField]
    [Range(0f, 10f)]
    private float maxOffset;

    /// <summary>
    /// Used directly as the target field of view in degrees, not as a multiplier.
    /// </summary>
    [SerializeField]
    [Range(50, 120)]
    private float fovMulti;
    private float originalFOV;

    private float targetOffset;
    private float targetMulti;
    
    void Start() {
        originalFOV = gameCamera.fieldOfView;

        // eventos
        GM.instance.mainPlayer.playerMovement.loopImpulse += OnImpulse;
        // Starts from the rest targets: zero offset and the camera's original field of view.
        OnImpulse(false);
    }

    private void OnImpulse(bool impulse) {
        if (impulse) {
            targetOffset = maxOffset;
            targetMulti = fovMulti;
        } else {
            targetOffset = 0f;
            targetMulti = originalFOV;
        }
    }

    void LateUpdate() {
        Transform t = transform;
        Vector3 localP = t.localPosition;

        float fov = gameCamera.fieldOfView;
        // Covers deltaTime*speed of the remaining gap per frame; for example, speed 5 at 60 fps
        // covers about 8 percent.
        gameCamera.fieldOfView = ((targetMulti - fov) * Time.deltaTime * speed) + fov;
        localP.z = ((targetOffset - localP.z) * Time.deltaTime * speed) + localP.z;
        t.localPosition = localP;
    }
}
