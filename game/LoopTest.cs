/*
 * Switches a loop between two moving parts: any collider entering the trigger shows the second,
 * and a true loop impulse from the player nearest on x restores the first.
 */
using UnityEngine;

public class LoopTest : MonoBehaviour 
{
	public GameObject movePart01;
	public GameObject movePart02;
	
	PlayerBase closest;
	
	void Start()
	{
		OnImpulse(true);
		
		float min = float.MaxValue;
		foreach(PlayerBase player in GM.instance.players)
		{
			float distance = Mathf.Abs(player.transform.position.x - transform.position.x);
			// Strict less-than keeps the first player found when distances tie.
			if(distance < min)
			{
				closest = player;
				min = distance;
			}
		}
		
		if(closest == null)
		{
			return;
		}
		
		closest.playerMovement.loopImpulse += OnImpulse;
	}
	
	void OnDestroy()
	{
		if(closest == null)
		{
			return;
		}
		
		closest.playerMovement.loopImpulse -= OnImpulse;
	}
	
	void OnTriggerEnter(Collider other)
	{	
		movePart01.SetActive(false);
		movePart02.SetActive(true);
	}
	
	void OnImpulse(bool onLoop)
	{
		if(!onLoop)
		{
			return;	
		}
	
		movePart01.SetActive(true);
		movePart02.SetActive(false);
	}
}
