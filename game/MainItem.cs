using UnityEngine;

/// <summary>
/// This class represents an item (coin) in the game.
/// </summary>
public class MainItem : MonoBehaviour
{
	#region private vars
	private bool entry = false;
	#endregion

	#region unity methods
	void OnTriggerEnter(Collider c)
	{
		if (entry)
		{
			return;
		}

		GM.instance.mainPlayer.properties.mainMoney++;//Increments score

		GM.instance.mainPlayer.properties.gotCoin(transform.position, true);//Instante an effect to the coin

		Destroy(gameObject);//Destroy the coin
		
		entry = true;
	}
	#endregion
}
