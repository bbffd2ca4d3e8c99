/*
 * Frees unused assets, waits 1.5 seconds as a coroutine, then loads the AvatarBuilder scene.
 */
using System.Collections;
using UnityEngine;

public class AvatarLoader : MonoBehaviour {

	IEnumerator Start () {
        Resources.UnloadUnusedAssets();
        yield return new WaitForSeconds(1.5f);
        Application.LoadLevel("AvatarBuilder");
	}

}
