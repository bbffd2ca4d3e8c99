/*
 * Editor helper: when the selected object's x scale changes, sets z to x times height over width;
 * at runtime Awake removes it.
 */
using UnityEngine;

public class KeepImageInProportion : MonoBehaviour
{
    float proportion;

    public int withOriginal = 1, heightOriginal = 1;

    Vector3 oldScale = Vector3.one;
    
    void Awake()
    {
        Destroy(this);
    }

    void OnDrawGizmosSelected()
    {
        if (oldScale != gameObject.transform.localScale)
        {
            Vector3 newScale = gameObject.transform.localScale;

            // With height 4 and width 2 the ratio is 2, so an x of 3 gives a z of 6.
            proportion = (float)heightOriginal / withOriginal;

            if (oldScale.x != newScale.x)
            {
                newScale.z = newScale.x * proportion;
            }

            gameObject.transform.localScale = newScale;
        }
    }
}
