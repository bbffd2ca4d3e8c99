/*
 * Distorts each rendered camera frame by passing the inherited material with this component's
 * angle, center and radius to ImageEffects.RenderDistortion; inspector changes apply on the next
 * frame, in edit mode too.
 */
using UnityEngine;

[AddComponentMenu("Image Effects/Twirl")]
[ExecuteInEditMode]
public class TwirlEffect : ImageEffectBase {		
	public	Vector2			radius			= new Vector2(0.3f,0.3f);
	public	float			angle			= 50;
	public	Vector2			center			= new Vector2(0.5f,0.5f);

	// Called by the camera to apply the image effect
	void OnRenderImage (RenderTexture source,  RenderTexture destination) {	
		ImageEffects.RenderDistortion (material, source, destination, angle, center, radius);
	}		
}
