/*
 * Keeps one persistent overlay with a splash banner, two about banners, a dimmed background and
 * close and more buttons. Awake picks the Android portrait or landscape URL for each banner from
 * the screen orientation, starts all three loads and hides everything. The static Show, Hide and
 * ShowAbout act on that single instance and set the shared show flag. Update reads that flag to
 * fade the background in or out over one second.
 */
using UnityEngine;

public class ElrovoManager : MonoBehaviour
{
    /// <summary>
    /// URL sets per platform and orientation; only the Android fields are read here.
    /// </summary>
    [System.Serializable]
    public class UrlElrovo
    {
        public string iPhonePortrait;
        public string iPhoneLandscape;
        public string iPadPortrait;
        public string iPadLandscape;
        public string AndroidPortrait;
        public string AndroidLandscape;
    }

    public UrlElrovo splash;
    public UrlElrovo about1;
    public UrlElrovo about2;
    public ElrovoBanner banner;
    public ElrovoBanner bannerAbout1;
    public ElrovoBanner bannerAbout2;
    public GameObject background;
    private Collider backCollider;
    private Material backMat;
    private float backAlpha;

    private string urlSplash;
    private string urlAbout1;
    private string urlAbout2;
    private static bool show;
    private float animTime;

    public BasicButton buttonClose;
    public BasicButton buttonMore;

    private static ElrovoManager inst = null;
    private void Awake()
    {
        // A later copy, such as one from reloading the scene, destroys itself, so only the first
        // instance survives scene changes.
        if (inst != null)
        {
            Destroy(gameObject);
            return;
        }
        inst = this;
        DontDestroyOnLoad(gameObject);

        backCollider = background.collider;
        backMat = background.renderer.material;
        // The background's authored alpha is the fully shown opacity.
        backAlpha = backMat.color.a;

        bool showLandscape = false;
        // Orientation is read once, so the URLs are not chosen again if it changes later.
        if (Screen.orientation == ScreenOrientation.Landscape ||
            Screen.orientation == ScreenOrientation.LandscapeLeft ||
            Screen.orientation == ScreenOrientation.LandscapeRight)
        {
            showLandscape = true;  
        }

        urlSplash = splash.AndroidPortrait;
        urlAbout1 = about1.AndroidPortrait;
        urlAbout2 = about2.AndroidPortrait;

        if (showLandscape)
        {
            urlSplash = splash.AndroidLandscape;
            urlAbout1 = about1.AndroidLandscape;
            urlAbout2 = about2.AndroidLandscape;
        }

        banner.Load(urlSplash);
        bannerAbout1.Load(urlAbout1);
        bannerAbout2.Load(urlAbout2);
        Hide();
    }

    private void Update()
    {
        // Moves toward 1 while shown and toward 0 while hidden, at one unit per second; e.g. 0.25
        // s after Show the alpha is a quarter of backAlpha.
        animTime += Time.deltaTime * (show ? 1 : -1);
        animTime = Mathf.Clamp(animTime, 0f, 1f);

        Color c = backMat.color;
        c.a = Mathf.Lerp(0, backAlpha, animTime);
        backMat.color = c;
        if (buttonClose.click)
        {
            Hide();
        }
        if (buttonMore.click)
        {
            // More swaps the splash banner for the two about banners and leaves the overlay up.
            banner.Hide();
            bannerAbout1.Show();
            bannerAbout2.Show();
        }
    }

    public static void Show()
    {
        // Calls made before any instance exists do nothing.
        if (inst == null)
        {
            return;
        }
                inst.banner.Show();
        inst.backCollider.enabled = true;
        show = true;
        inst.buttonClose.gameObject.SetActive(true);
        inst.buttonMore.gameObject.SetActive(true);
    }


    public static void Hide()
    {
        if (inst == null)
        {
            return;
        }

        inst.banner.Hide();
        inst.bannerAbout1.Hide();
        inst.bannerAbout2.Hide();
        inst.backCollider.enabled = false;
        show = false;
        inst.buttonClose.gameObject.SetActive(false);
        inst.buttonMore.gameObject.SetActive(false);
        
    }

    /// <summary>
    /// The about banners always show; true also raises the background and buttons, while false
    /// leaves them as they were.
    /// </summary>
    public static void ShowAbout(bool background)
    {
        if (inst == null)
        {
            return;
        }
                inst.bannerAbout1.Show();
        inst.bannerAbout2.Show();
        if (background)
        {
            inst.backCollider.enabled = true;
            show = true;
            inst.buttonClose.gameObject.SetActive(true);
            inst.buttonMore.gameObject.SetActive(true);
        }
    }
}
