/*
 * Plays a rising series of coin clips for coins picked up in quick succession, and restarts the
 * series once resetTime passes without a coin.
 */
using UnityEngine;

public class MoneySound : MonoBehaviour {

	[SerializeField] AudioClip[] coinSound;
	int index = 0;
	
	[Range(0.1f, 2f)]
	[SerializeField] float resetTime;
	float counter;
	
	void Start () {
		PlayerProperties properties = GM.instance.mainPlayer.properties;
		properties.gotCoin = (System.Action<Vector3, bool>)System.Delegate.Combine(properties.gotCoin, new System.Action<Vector3, bool>(OnGotCoin));
	}
	
	void OnGotCoin (Vector3 coinPos, bool mainItem) {
		// Each coin restarts the countdown that Update uses to reset the series.
		counter = resetTime;
		
		if (MusicStatic.Volume > 0f) {
			audio.PlayOneShot(coinSound[index]);
		}
		
		index ++;
		if (index >= coinSound.Length) {
			// Past the end the index drops back to the second-to-last clip, so with 4 clips the
			// order is 0, 1, 2, 3, 2, 3, 2, 3 and so on.
			index = coinSound.Length - 2;
		}
	}
	
	void Update () {
		if (counter > 0f) {
			counter -= Time.deltaTime;
			if (counter <= 0f) {
				index = 0;
			}
		}
	}
}
