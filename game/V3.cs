/*
 * Static readonly Vector3 constants for zero, one and the six unit axes, with forward as +z and
 * back as -z, as in Unity's own Vector3 properties.
 */
using UnityEngine;

public class V3
{
    public static readonly Vector3 zero = new Vector3(0f, 0f, 0f);

    public static readonly Vector3 one = new Vector3(1f, 1f, 1f);

    public static readonly Vector3 up = new Vector3(0f, 1f, 0f);

    public static readonly Vector3 down = new Vector3(0f, -1f, 0f);

    public static readonly Vector3 back = new Vector3(0f, 0f, -1f);

    public static readonly Vector3 forward = new Vector3(0f, 0f, 1f);

    public static readonly Vector3 right = new Vector3(1f, 0f, 0f);

    public static readonly Vector3 left = new Vector3(-1f, 0f, 0f);
}
