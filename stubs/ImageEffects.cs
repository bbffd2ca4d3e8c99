// Stand-in for Unity's Standard Assets image effects: ImageEffectBase (the base of the shader-driven
// camera effects, owning their material) and ImageEffects.RenderDistortion (the twirl/vortex helper).
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
	public Shader shader;
	Material m_Material;

	protected virtual void Start()
	{
		if (shader == null || !shader.isSupported) enabled = false;
	}

	protected Material material
	{
		get
		{
			if (m_Material == null) m_Material = new Material(shader);
			return m_Material;
		}
	}

	protected virtual void OnDisable()
	{
		if (m_Material) DestroyImmediate(m_Material);
	}
}

public static class ImageEffects
{
	// Gives the distortion shader its angle (radians) and its center and radius (in UV units), then
	// draws source into destination through it.
	public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius)
	{
		material.SetFloat("_Angle", angle * Mathf.Deg2Rad);
		material.SetFloat("_CenterX", center.x);
		material.SetFloat("_CenterY", center.y);
		material.SetFloat("_RadiusX", radius.x);
		material.SetFloat("_RadiusY", radius.y);
		Graphics.Blit(source, destination, material);
	}
}
