/*
 * Fades this object's material in over 0.3 seconds while it is inside a trigger named _FadeArea,
 * and out again on leaving. It starts fully transparent.
 */
using UnityEngine;

public class TextoFade : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Color color = gameObject.renderer.material.color;
        color.a = 0;
        gameObject.renderer.material.SetColor("_Color", color);
        // A kinematic, gravity-free Rigidbody lets trigger messages reach this object without
        // physics moving it.
        gameObject.AddComponent<Rigidbody>();
        rigidbody.isKinematic = true;
        rigidbody.useGravity = false;
     }

    void OnTriggerEnter(Collider trig)
    {
        if (trig.transform.name == "_FadeArea")
        {
            iTween.FadeTo(gameObject, iTween.Hash("amount", 1, "time", 0.3f));
        }
    }

    void OnTriggerExit(Collider trig)
    {
        if (trig.transform.name == "_FadeArea")
        {
            iTween.FadeTo(gameObject, iTween.Hash("amount", 0, "time", 0.3f));
        }
    }
}
