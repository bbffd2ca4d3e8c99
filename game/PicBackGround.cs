/*
 * Shows one texture from backPath, starting from the saved index and stepping to the next on each
 * tap on its collider; on destroy the index is saved and the texture unloaded.
 */
using UnityEngine;

public class PicBackGround : MonoBehaviour
{
    public string[] backPath;

    Texture backTexture;

    int index;

    void Awake()
    {
        // The saved index must fall inside backPath.
        index = CryptoPlayerPrefs.GetInt("indexBack");
        renderer.material.mainTexture = backTexture = Resources.Load(backPath[index], typeof(Texture)) as Texture;
    }

    void OnDestroy()
    {
        CryptoPlayerPrefs.SetInt("indexBack", index);
        Resources.UnloadAsset(backTexture);
    }

    void Update()
    {
        if (Mouse.State == Mouse.States.endPress && Mouse.GetTouch.endColl == collider)
            renderer.material.mainTexture = backTexture = Resources.Load(backPath[index = (index + 1) % backPath.Length], typeof(Texture)) as Texture;
    }
}
