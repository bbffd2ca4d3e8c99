/*
 * Steps the material's texture offset along the chosen axes every incrementTime seconds, starting
 * 0.1 seconds after Awake.
 */
using UnityEngine;

public class LoaderAnim : MonoBehaviour {
	
	public bool moveInHorizontal = true;
	public bool moveInVertical = false;
	private float offset = 0;
	private Vector2 textureOffset;
	
	public float increment = 0.25f;
	public float incrementTime = 0.125f;
	public float breakTime = 0.75f;
	
	private float nextStepTime;
	
	void Awake () 
	{
		nextStepTime = Time.time + 0.1f;
	}
	
	void Update () 
	{
		if(Time.time > nextStepTime)
		{
			nextStepTime = Time.time + incrementTime;
			
			offset += increment;
			// With the defaults the offset runs 0.25, 0.5, 0.75, then 1.0 exceeds 0.75 and resets
			// to 0.
			if(offset > breakTime)
			{
				offset = 0;
			}
			
			textureOffset = new Vector2(moveInHorizontal? offset: 0, moveInVertical? offset: 0);
			
			renderer.material.mainTextureOffset = textureOffset;
		}
	}
}
