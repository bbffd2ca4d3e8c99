using UnityEngine;

public class ButtonShare : MonoBehaviour
{


    void Update()
    {

    }
}
