/*
 * Switches scenes in two steps: LoadLevel stores the target name in a static field and opens the
 * ObvanorLoader scene. That scene's Start frees unused assets, collects garbage and then loads the
 * stored scene asynchronously, with "MainMenu" used if no name was stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObvanorLoader : MonoBehaviour
{
	private AsyncOperation oper;

    private static string NewLevel = "MainMenu";



    public static void LoadLevel(string lev) {

        NewLevel = lev;

        Application.LoadLevel("ObvanorLoader");
    }

	// Use this for initialization
	IEnumerator Start()
	{
        Resources.UnloadUnusedAssets();

        GC.Collect();

        oper = Application.LoadLevelAsync(NewLevel);

        yield return oper;
	}
}
