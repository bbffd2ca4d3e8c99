/*
 * Holds one public static string, initially empty, shared across instances.
 */
using UnityEngine;

public class ButtonMail : MonoBehaviour
{
    public static string netMess = string.Empty;

    void Awake()
    {
       
    }
}
