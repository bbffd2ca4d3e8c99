/*
 * Shakes the camera's local position briefly whenever GM.cameraShake fires or the player uses the
 * Wave power-up.
 */
using UnityEngine;

public class CameraShaker : MonoBehaviour {

	[Range(-10f, 10f)]
	[SerializeField] float vertical;

	[Range(0, 10f)]
	[SerializeField] float amount;

	[Range(0, 10f)]
	[SerializeField] float delay;

	void Start () {
		PlayerPowerUps powerUps = GM.instance.mainPlayer.GetComponent<PlayerPowerUps>();
		powerUps.UsePowerUp += OnPowerUp;
		
		GM.cameraShake = (System.Action)System.Delegate.Combine(GM.cameraShake, new System.Action(Shake));

	}

	private void OnPowerUp(PowerUps power) {
		if (power != PowerUps.Wave) 
			return;
		
		// shake
		Shake();
	}

	void Shake () {
		LeanTween.value(gameObject, val => {
			// val falls from 1 to 0 over 0.25 s after delay and scales a vertical kick plus a
			// fresh random direction on each update. At val 0 the local position ends at zero.
			transform.localPosition = (V3.up * this.vertical * val) + (Random.onUnitSphere * val);
		}, 1f, 0f, 0.25f).setDelay(delay);
	}
}
