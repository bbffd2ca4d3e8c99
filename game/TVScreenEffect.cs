/*
 * Each frame, material index 2's texture offset jumps randomly for static, and index 3 drifts down
 * by a random step scaled by deltaTime. Needs at least four materials.
 */
using UnityEngine;

public class TVScreenEffect : MonoBehaviour 
{

	Material staticEffect;
	Material overEffect;

	void Start () 
	{
		staticEffect = renderer.materials[2];
		overEffect = renderer.materials[3];
	}
	
	void LateUpdate () 
	{ 
		staticEffect.mainTextureOffset = new Vector2(UnityEngine.Random.value, UnityEngine.Random.value);

		float y = overEffect.mainTextureOffset.y;

		overEffect.mainTextureOffset = new Vector2(0f, Mathf.Lerp(y, y - (UnityEngine.Random.value * Random.value), Time.deltaTime));

	}
}
