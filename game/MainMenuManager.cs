/*
 * Initializes Playhaven with the Android credentials on Awake, prepares the settings popup and
 * moves the logo up and the buttons down by one unit, which Start then tweens back into place.
 * Play reverses those moves and loads the Obvanor scene once the logo has left. Other handlers
 * open settings, the store page or a privacy page chosen by language, and Escape quits.
 */
using UnityEngine;


public class MainMenuManager : MonoBehaviour {
	
	[SerializeField] private GameObject buttons;
    [SerializeField] private GameObject logo;
    [SerializeField] private UIPopUp popUpSettings;

    private Vector3 oLogoPos;
    private Vector3 oButtonsPos;
	
	
	string iosAppToken = "YOUR_PLAYHAVEN_IOS_TOKEN";
	string iosAppSecret = "YOUR_PLAYHAVEN_IOS_SECRET";
	
	
	string androidAppToken = "YOUR_PLAYHAVEN_ANDROID_TOKEN";
	string androidAppSecret = "YOUR_PLAYHAVEN_ANDROID_SECRET";
	
	string gcmProjectNumber = string.Empty;
	
	#region Unity Methods
	
	void Awake(){
		
		
		Playhaven.init(androidAppToken, androidAppSecret, null);
		Playhaven.requestAppOpen();
		
		popUpSettings.Setup(0);
		
		
		
        // Home positions are saved before the offset so Start and Play can tween relative to them.
        oLogoPos = logo.transform.position;
        oButtonsPos = buttons.transform.position;

        logo.transform.position += Vector3.up;
        buttons.transform.position += Vector3.down;
	}
		
	
	void Start () {		
        
        LeanTween.move(logo, oLogoPos, 1.5f).setEase(LeanTweenType.easeOutBounce);		
        // The buttons wait one second and take half a second, so they arrive as the logo's 1.5
        // second bounce ends.
        LeanTween.move(buttons, oButtonsPos, 0.5f).setEase(LeanTweenType.easeOutSine).setDelay(1f);
	}
	
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			Application.Quit();
		}
	}
	
	#endregion
	
	
	#region Commands
	
	public void Play(){
        // The logo waits half a second and the scene load runs when its tween completes, about one
        // second after Play, while the buttons leave at once.
        LeanTween.move(logo, oLogoPos + Vector3.up, 0.5f).setEase(LeanTweenType.easeInBack).setOnComplete(
			() => {
				ObvanorLoader.LoadLevel("Obvanor");				
			}
		).setDelay(0.5f);
        LeanTween.move(buttons, oButtonsPos + Vector3.down, 0.5f).setEase(LeanTweenType.easeInSine);
    }


    public void OpenSettings(GameObject obj)
    {
        popUpSettings.Show();
    }


	public void MoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Kids+Channel");
    }


    public void OpenPrivacy()
    {
        EtceteraAndroid.showWebView(UrlPrivacy());
    }

    private string UrlPrivacy()
    {
        string url = "http://www.kidschannel-uk.example/privacy-policy";

        switch (LocalizationManager.Language)
        {
            case SystemLanguage.Spanish:
                url = "http://www.kidschannel-es.example/privacy-policy";
                break;
            case SystemLanguage.English:
                url = "http://www.kidschannel-uk.example/privacy-policy";
                break;
            case SystemLanguage.Portuguese:
                url = "http://m.kidschannel-br.example/t/politica_privacidad_pt.html";
                break;
            case SystemLanguage.French:
                url = "http://www.kidschannel-fr.example/privacy-policy";
                break;
            case SystemLanguage.Italian:
                url = "http://www.kidschannel-it.example/privacy-policy";
                break;
            case SystemLanguage.Russian:
                url = "http://www.kidschannel-ru.example/privacy-policy";
                break;
            case SystemLanguage.Arabic:
                url = "http://www.kidschannel-ar.example/privacy-policy";
                break;
            case SystemLanguage.Turkish:
                url = "http://www.kidschannel-tr.example/privacy-policy";
                break;
            default:
                url = "http://www.kidschannel-uk.example/privacy-policy";
                break;
        }

        return url;
    }

    #endregion
}
