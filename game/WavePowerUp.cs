using UnityEngine;

public class WavePowerUp : MonoBehaviour
{
    #region Private vars
    /// <summary>
    /// Scale that the wave must have in the final stage of scaling
    /// </summary>
    [Range(0f, 50f), SerializeField]
    private float finalScale;

    /// <summary>
    /// Time of the animation to increase the wave to the final scale
    /// </summary>
    [Range(0f, 5f), SerializeField]
    private float time;
    #endregion

    #region Unity methods
    private void Start()
    {
        LeanTween.scale(gameObject, V3.one * finalScale, time).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
        {
            Destroy(gameObject);//Don't need this object anymore, next wave always recreate the wave obj after a small delay.
        });
    }
    #endregion
}
