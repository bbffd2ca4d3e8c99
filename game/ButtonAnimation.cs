/*
 * Plays a squash-and-stretch animation when the BasicButton is pressed and raises onClick only
 * after the animation ends. A 0.1 s ease-out squash is followed by a 0.4 s elastic return to the
 * scale saved in Awake.
 */
using UnityEngine;

[RequireComponent(typeof(BasicButton))]
public class ButtonAnimation : MonoBehaviour {

    private BasicButton button;

    private const float ANIM_TIME = 0.25f;

    public delegate void OnClickHandler();
    public event OnClickHandler onClick;

    private Vector3 localScale;

    [SerializeField]
    private bool ignoreTimescale;

    void Awake() {
        button = GetComponent<BasicButton>();
        button.onClick += OnButton;
        localScale = transform.localScale;
    }

    /// <summary>
    /// Clears the shared flag if the object is destroyed mid-tween, so other buttons are not left
    /// blocked.
    /// </summary>
    void OnDestroy() {
        if (LeanTween.isTweening(gameObject)) {
            inAction = false;
        }
    }

    /// <summary>
    /// Static, so while any ButtonAnimation is animating, presses on every instance are ignored
    /// until CallClick resets it.
    /// </summary>
    private static bool inAction = false;
    private void OnButton() {
        if (inAction) {
            return;
        }
        inAction = true;
        Vector3 scale = localScale;
        // With a saved scale of (1, 1, 1), the squash target is (0.85, 1.25, 1).
        scale.x *= 0.85f;
        scale.y *= 1.25f;
        LeanTween.scale(gameObject, scale, 0.1f)
            .setEase(LeanTweenType.easeOutQuad)
            .setOnComplete(() => {
                LeanTween.scale(gameObject, localScale, 0.4f)
                    .setEase(LeanTweenType.easeOutElastic)
                    .setOnComplete(CallClick)
                    .setUseEstimatedTime(ignoreTimescale);
            })
            .setUseEstimatedTime(ignoreTimescale);
    }

    private void CallClick() {
        inAction = false;
        if (onClick != null) {
            onClick();
        }
    }
}
