/*
 * Tints this object's material toward a chosen color and takes screenshots of the screen. The
 * target color comes from the saved r, g and b prefs at Start, then each frame from the swipe's
 * current item, and Update eases the material toward it. One static instance serves the static
 * calls: takeScreenShot fills the shared screenShot texture and shows it on pic, while
 * saveScreenShotInLibrary writes it as a PNG to a fixed path, hands that file to the gallery and
 * deletes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class Character : MonoBehaviour
{
    public SwipeVertical colorSwipe;
    public GameObject pic;
    public static Texture2D screenShot;

    public List<Color> colors = new List<Color>();
    public List<ButtonBack> buttons = new List<ButtonBack>();
    public List<Renderer> picVanish = new List<Renderer>();
  

    static Character instance;
    static Material mat;
    static Color currentColor;

    private static string picPath = string.Empty;

    float currentVelR;
    float currentVelG;
    float currentVelB;
   
    void Awake()
    {
        // Without the swipe, Update has no color source, so the component removes itself and
        // instance stays unset, which makes the static screenshot calls return at once.
        if (colorSwipe == null)
        {
            Debug.LogError("A SwipeVertical object countaining a vector of colors haven't been declared, please insert a valid value in the \"Color Swipe\" variable. Script Character from the current object will be destroyed.");
            Destroy(this);
            return;
        }
        instance = this;

        mat = gameObject.renderer.material;
        currentColor = mat.color;
        // A 1x1 placeholder; picture resizes it to the screen before each capture.
        screenShot = new Texture2D(1, 1, TextureFormat.RGB24, false);
        screenShot.wrapMode = TextureWrapMode.Clamp;

        picPath = "/sdcard/MyObvanor.png";
    }

	void Start ()
    {
        GameSong.PlaySound(0);
        // Each channel defaults to 1, so with nothing saved the target is white.
        Color col = new Color(PlayerPrefs.GetFloat("r", 1), PlayerPrefs.GetFloat("g", 1), PlayerPrefs.GetFloat("b", 1));
        setColor = col;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (colorSwipe.getCurrent != null)
            setColor = colorSwipe.getCurrent.renderer.material.color;
        if (MakeManager.isShaking)
        {
    
        }

        Color newCol = mat.color;
        // Each channel eases toward the target with its own velocity over about 0.1 s; alpha keeps
        // the material's own value.
        newCol.r = Mathf.SmoothDamp(mat.color.r, currentColor.r, ref currentVelR, 0.1f);
        newCol.g = Mathf.SmoothDamp(mat.color.g, currentColor.g, ref currentVelG, 0.1f);
        newCol.b = Mathf.SmoothDamp(mat.color.b, currentColor.b, ref currentVelB, 0.1f);
        mat.color = newCol;
	}

    public static Color setColor
    {
        set
        {
            currentColor = value;
        }
    }

    public static GameObject GOInstance
    {
        get
        {
            // Needs an awake instance; before one exists, instance is null and this throws.
            return instance.gameObject;
        }
    }

    public static void takeScreenShot()
    {
        if (instance == null)
            return;
        instance.StartCoroutine(instance.picture());
    }

    IEnumerator picture()
    {
        Camera cam = Camera.main;
        // The main camera stays off from here until the pixels have been read at the end of the
        // frame, then it is turned back on.
        cam.enabled = false;
        yield return new WaitForEndOfFrame();

        // Resize and ReadPixels cover the full screen, so the texture follows the current
        // resolution; Apply uploads the pixels before pic shows them.
        screenShot.Resize(Screen.width, Screen.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenShot.Apply();

        pic.renderer.material.mainTexture = screenShot;

        cam.enabled = true;

    }

    public static void saveScreenShotInLibrary()
    {
        if (instance == null)
            return;

        // The file is written first because the gallery call takes it by path, and it is removed
        // again once handed over.
        saveScreenShot();
        EtceteraAndroid.saveImageToGallery(picPath, "MyObvanor.png");
        deleteScreenShot();
    }

    void OnDestroy()
    {
        // The file is only deleted while the card is mounted.
        if (EtcetraBlok.isSDCardMounted)
            deleteScreenShot();
    }

    public static string getScreenShotPath
    {
        get
        {
            return picPath;
        }
    }

    public static void saveScreenShot()
    {
        File.WriteAllBytes(picPath, screenShot.EncodeToPNG());
    }

    public static void deleteScreenShot()
    {
        if (File.Exists(picPath))
            File.Delete(picPath);
    }
}
