/*
 * Keeps a one-hour countdown that survives scene loads and publishes it as static minutes and
 * seconds.
 */
using UnityEngine;

public class Chronometer : MonoBehaviour {

	public static bool restoredLife;
	private float nextSecond;

	void Awake() {
		DontDestroyOnLoad (this);
	}

	public static int minutes;
	public static int seconds;

	public static int secondsLeft = 60 * 60;

	void FixedUpdate () {
		// Ticks at most once per second of game time, checked in FixedUpdate.
		if (Time.time > nextSecond) {
			nextSecond = Time.time + 1;
			secondsLeft -= 1;
			// When the count passes zero it flags a restored life and starts another hour.
			if (secondsLeft < 0) {
				restoredLife = true;
				secondsLeft = 60 * 60;
			}

			// With 3599 left this gives 59 minutes and 59 seconds.
			minutes = secondsLeft % 3600 / 60;
			seconds = secondsLeft % 3600 % 60;
		}
	}
}
