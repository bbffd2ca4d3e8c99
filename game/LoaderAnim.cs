using UnityEngine;

public class LoaderAnim : MonoBehaviour {
	
	public bool moveInHorizontal = true;
	public bool moveInVertical = false;
	private float offset = 0;
	private Vector2 offSet;
	
	public float increment = 0.25f;
	public float incrementTime = 0.125f;
	public float breakTime = 0.75f;
	
	private float tim;
	
	void Awake () 
	{
		tim = Time.time + 0.1f;
	}
	
	void Update () 
	{
		if(Time.time > tim)
		{
			tim = Time.time + incrementTime;
			
			offset += increment;
			if(offset > breakTime)
			{
				offset = 0;
			}
			
			offSet = new Vector2(moveInHorizontal? offset: 0, moveInVertical? offset: 0);
			
			renderer.material.mainTextureOffset = offSet;
		}
	}
}
