/*
 * Waits a fixed real-time span after Start and, if the tests have not finished by then, logs a
 * timeout message and calls LeanTest.overview.
 */
using UnityEngine;
using System.Collections;

public class LeanTester : MonoBehaviour {
    public float timeout = 15; //seconds
	public LeanTester () {
	
	}
	
	// Use this for initialization
	public void Start () {
        StartCoroutine(timeoutCheck());
	}
	
	// - waits for the timeout and then shows the results if the tests have not finished
	IEnumerator timeoutCheck(){
        // Real time is used, so the wait ignores Time.timeScale.
        float pauseEndTime = Time.realtimeSinceStartup + timeout;
        while( Time.realtimeSinceStartup < pauseEndTime) {
            yield return 0;
        }
		if (!LeanTest.testsFinished){
			Debug.Log(LeanTest.formatB("Tests timed out!"));
			LeanTest.overview();
		}
	}
}
