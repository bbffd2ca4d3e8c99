/*
 * Holds an ID and a character limit, -1 by default, for a required TextMesh; Start does nothing.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class MiniLocationText : MonoBehaviour
{
    public int ID;

    public int maxChars = -1;

    private void Start()
    {
    }
}
