/// <summary>
/// Copies each rendered camera frame through the inherited material; no parameters are passed, so
/// the shader alone sets the result.
/// </summary>
[UnityEngine.AddComponentMenu("Image Effects/Sepia Tone")]
[UnityEngine.ExecuteInEditMode]
public class SepiaToneEffect : ImageEffectBase {
    // Called by camera to apply image effect
    void OnRenderImage (UnityEngine.RenderTexture source, UnityEngine.RenderTexture destination) {
        UnityEngine.Graphics.Blit (source, destination, material);
    }
}
