/*
 * The device acceleration smoothed over the last frames; the managers step it once per Update.
 */
using UnityEngine;

public static class AccelerationHelper {

	public static Vector3 Acceleration { get; private set; }

	public static void OnUpdate () {
		Acceleration = Vector3.Lerp(Acceleration, Input.acceleration, Time.deltaTime * 10f);
	}
}
