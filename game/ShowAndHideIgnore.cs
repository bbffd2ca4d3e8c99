/*
 * Slides the object with LeanTween between the local position captured at setup and a fixed local
 * hidePosition, or jumps there when asked to move immediately. Awake captures the start position
 * unless Setup already ran, so calling Setup earlier fixes a different origin. Estimated time is
 * used, so the tweens run on unscaled time and are unaffected by the time scale.
 */
using UnityEngine;

public class ShowAndHideIgnore : MonoBehaviour {

    Vector3 originalPosition;

    [SerializeField]Vector3 hidePosition;

    [SerializeField, Range(0.1f,10)] float showTime = 1;
    [SerializeField, Range(0.1f, 10)] float hideTime = 0.5f;

    [SerializeField, Range(0, 10)] float delay = 0;

    [SerializeField] LeanTweenType showAnimation = LeanTweenType.easeOutQuad;
    [SerializeField] LeanTweenType hideAnimation = LeanTweenType.easeInQuad;

    

    [SerializeField] bool cancelOldAnimation = true;

    LTDescr desc;

    [HideInInspector] public bool setup = false;

    public void Setup()
    {
        originalPosition = transform.localPosition;
        setup = true;
    }

    void Awake()
    {
        if (!setup) Setup();
    }

    public void Show(bool immediately = false)
    {
        // When cancelOldAnimation is set, this cancels the last tween by its id. The next line
        // then cancels any tween still on the object regardless of that flag.
        if(desc != null && cancelOldAnimation)
        {
            LeanTween.cancel(gameObject, desc.id);
            desc = null;
        }
        
        if (LeanTween.isTweening(gameObject)) LeanTween.cancel(gameObject);

        if (immediately)
        {
            transform.localPosition = originalPosition;
        }else
        desc = LeanTween.moveLocal(gameObject, originalPosition , showTime).setEase(showAnimation).setDelay(delay).setUseEstimatedTime(true);
    }

    public void Hide(bool immediately = false)
    {
        if (desc != null && cancelOldAnimation)
        {
            LeanTween.cancel(gameObject, desc.id);
            desc = null;
        }

        if (LeanTween.isTweening(gameObject)) LeanTween.cancel(gameObject);

        if (immediately)
        {
            // hidePosition is absolute, not an offset from originalPosition.
            transform.localPosition = hidePosition;
        }else
        desc = LeanTween.moveLocal(gameObject, hidePosition, hideTime).setEase(hideAnimation).setDelay(delay).setUseEstimatedTime(true);

    }
}
