/*
 * Drives the per-frame input helpers and flags a shake when the raw acceleration's length reaches
 * the threshold; isShaking reads that flag, or false before any instance has woken.
 */
using UnityEngine;

public class MakeManager : MonoBehaviour
{
    bool shake;

    static MakeManager instance = null;

    float shakeThreshold = 2.5F;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        Mouse.Instance.Update();
        AccelerationHelper.OnUpdate();

        // While RumbleAtWaiting.buttonShake is set, the flag keeps its last value.
        if (!RumbleAtWaiting.buttonShake)
        {
            Vector3 accel = Input.acceleration;
            // Input.acceleration is in units of gravity, so 2.5 means a jolt of two and a half g.
            float len = Mathf.Sqrt(accel.x * accel.x + accel.y * accel.y + accel.z * accel.z);
            if (len >= shakeThreshold)
            {
                shake = true;
                if (TutorialBuilder.index == 4)
                    TutorialBuilder.action[4] = true;
            }
            else
                shake = false;
        }
    }
    
    public static bool isShaking
    {
        get
        {
            if (instance == null)
                return false;
            return instance.shake;
        }
        set
        {
            // Setting needs an awake instance.
            instance.shake = value;
        }
    }
}
