/*
 * Drifts the material's vertical texture offset downward by a random, frame-scaled amount each
 * frame for a noise effect.
 */
using UnityEngine;

public class TVScreenNoise : MonoBehaviour
{
    public Material overEffect;

    void LateUpdate()
    {
        float ogy = overEffect.mainTextureOffset.y;
        overEffect.mainTextureOffset = new Vector2(0f, Mathf.Lerp(ogy, ogy - Random.value * Random.value, Time.deltaTime));
    }
}
