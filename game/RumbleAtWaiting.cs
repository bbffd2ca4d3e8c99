/*
 * Counts idle seconds, restarted while MakeManager.isShaking is set or Mouse.State is above zero.
 * Past time seconds it punches the z rotation, and iTween's rumbleEnd callback clears shaking so
 * it can fire again. A press released on this collider sets buttonShake and MakeManager.isShaking.
 */
using UnityEngine;

public class RumbleAtWaiting : MonoBehaviour
{
    [HideInInspector]
    public static bool buttonShake = false;

    public float time = 7;
    float waitTime;
    bool shaking;

    void Start()
    {
        waitTime = Time.time;
        shaking = false;
    }

    void Update()
    {
        if (MakeManager.isShaking || Mouse.State > 0)
        {
            waitTime = Time.time;
        }

        if (Time.time - waitTime > time && !shaking)
        {
            iTween.PunchRotation(gameObject, iTween.Hash("z", -40.0F, "time", 1.0F, "OnComplete", "rumbleEnd"));
            shaking = true;
        }

        buttonShake = Mouse.State == Mouse.States.endPress && Mouse.GetTouch.endColl == collider;
        if (buttonShake)
            MakeManager.isShaking = true;
    }

    public void rumbleEnd()
    {
        shaking = false;
    }
}
