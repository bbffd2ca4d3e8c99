/*
 * Saves the current screenshot to the device gallery through Character when a press ends on this
 * object's collider.
 */
using UnityEngine;

public class ButtonSaveLibrary : MonoBehaviour
{

    void Update()
    {
        if (Mouse.State == Mouse.States.endPress && Mouse.GetTouch.endColl == collider)
            Character.saveScreenShotInLibrary();
    }
}
