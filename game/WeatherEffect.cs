/*
 * Switches a particle weather effect on and off at random intervals and keeps it 5 units above the
 * player. With initialDistance under 1 it starts at once in a random on or off state. Otherwise it
 * stays off and, from 5 seconds in, checks once a second until DistanceCounter.distance passes
 * initialDistance.
 */
using UnityEngine;

public class WeatherEffect : MonoBehaviour {

	[SerializeField] private ParticleSystem particles;
	[Range(0f, 1500f)]
	[SerializeField] private float initialDistance;

	private Transform particleTransform;
	private Transform playerTransform;

	[Range(5f, 300f)]
	[SerializeField] private float minimalEffectTime = 10f;
	[Range(5f, 300f)]
	[SerializeField] private float maximalEffectTime = 20f;

	void Start() {
		particleTransform = particles.transform;
		playerTransform = GM.instance.mainPlayer.transform;

		if (initialDistance < 1f) {
			particles.enableEmission = (Random.Range(0, 2) == 0);
			ChangeWeather();
			return;
		}

		particles.enableEmission = false;
		InvokeRepeating("Verify", 5f, 1f);
	}

	private void Verify() {
		if (initialDistance < DistanceCounter.distance) {
			CancelInvoke("Verify");
			// Emission is off at this point, so the first toggle turns the weather on.
			ChangeWeather();
		}
	}

	private void ChangeWeather() {
		particles.enableEmission = !particles.enableEmission;
		// Reschedules itself, so each on or off spell lasts a random time between
		// minimalEffectTime and maximalEffectTime seconds.
		Invoke("ChangeWeather", Random.Range(minimalEffectTime, maximalEffectTime));
	}

	void LateUpdate() {
		particleTransform.position = playerTransform.position + V3.up * 5f;
	}
}
