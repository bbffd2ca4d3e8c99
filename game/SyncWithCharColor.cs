/*
 * Each frame, copies the colour of a shared static material onto this renderer's own material,
 * once both exist.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class SyncWithCharColor : MonoBehaviour
{
    public static Material obvanorMat;
    Material mat;

    void OnEnable()
    {
        mat = renderer.material;
    }

    void Update()
    {
        if (obvanorMat == null || mat == null)
            return;

        mat.color = obvanorMat.color;
    }
}
