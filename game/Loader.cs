/*
 * Stores the target scene name in a static field and switches to the scene named Loader; there,
 * after six seconds, it loads the stored scene asynchronously.
 */
using UnityEngine;
using System.Collections;

public class Loader : MonoBehaviour
{
    #region Variables
    private static string loadLevel;
    #endregion

    #region public methods
    public static void Load(string levelName)
    {
        loadLevel = levelName;
        Application.LoadLevel("Loader");
    }
    #endregion

    #region protected
    private IEnumerator Start()
    {
        yield return new WaitForSeconds(6f);
        yield return Application.LoadLevelAsync(loadLevel);
    }
    #endregion
}
