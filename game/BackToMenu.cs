/*
 * Frees unused assets, waits 1.5 seconds, then loads the NewMenu scene.
 */
using System.Collections;
using UnityEngine;

public class BackToMenu : MonoBehaviour {

	IEnumerator Start () {
        Resources.UnloadUnusedAssets();
        yield return new WaitForSeconds(1.5f);
        Application.LoadLevel("NewMenu");
	}

}
