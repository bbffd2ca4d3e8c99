/*
 * Adjusts x scale and position once by how far height/width falls below 1.5, then removes itself.
 * A 1000 by 1000 screen gives 0.5, so with scaleFactor.x at 1, x grows 1.5 times.
 */
using UnityEngine;

public class Reconfigure : MonoBehaviour {

    public bool scale;
    public Vector3 positionDirection = Vector3.zero;
    public Vector3 scaleFactor = Vector3.one;

	void Start () {
        if (scale)
        {
            Vector3 ls = transform.localScale;

            ls.x *= 1 + (1.5f - ((float)Screen.height / Screen.width)) * scaleFactor.x;

            transform.localScale = ls;
        }

        transform.position += positionDirection * (1.5f - ((float)Screen.height / Screen.width));

        Destroy(this);
	}
	
}
