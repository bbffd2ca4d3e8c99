using UnityEngine;

public class ButtonSaveLibrary : MonoBehaviour
{

    void Update()
    {

    }
}
