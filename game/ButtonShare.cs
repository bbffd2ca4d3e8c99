/*
 * When a press ends on this object's collider, starts a screenshot and opens the share window.
 */
using UnityEngine;

public class ButtonShare : MonoBehaviour
{


    void Update()
    {
        if (Mouse.State == Mouse.States.endPress && Mouse.GetTouch.endColl == collider)
        {
            // The capture finishes at the end of the frame, so the share window opens before the
            // new pixels are in the texture.
            Character.takeScreenShot();
            ShareWindow.show();
        }
    }
}
