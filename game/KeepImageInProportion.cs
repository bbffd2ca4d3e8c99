using UnityEngine;

public class KeepImageInProportion : MonoBehaviour
{
    float xP;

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

            xP = (float)heightOriginal / (float)withOriginal;

            if (oldScale.x != newScale.x)
            {
                newScale.z = newScale.x * xP;
            }

            gameObject.transform.localScale = newScale;
        }
    }
}
