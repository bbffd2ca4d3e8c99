using UnityEngine;

/// <summary>
/// Represents a jump platform.
/// </summary>
public class Spring : MonoBehaviour {

    #region public
    /// <summary>
    /// Force of the jump.
    /// </summary>
    [Range(0, 50), SerializeField]
    public float force;
    #endregion

    #region public methods
    /// <summary>
    /// Play a move animation on the platform and end playing a idle animation.
    /// </summary>
    public void Activate()
    {
        LeanTween.moveLocalY(transform.GetChild(0).gameObject, 10f, 0.1f).setEase(LeanTweenType.linear);//Dash
        LeanTween.moveLocalY(transform.GetChild(0).gameObject, 0, 0.5f).setEase(LeanTweenType.linear).setDelay(1f);//Return to idle position after 1 second.
    }
    #endregion
}
