/*
 * Runs the end-of-run screen. On the finish event it counts up the money and the best distance,
 * flags a new per-level record and posts the score when user info exists. The three buttons apply
 * the double-money bonus if it is owned, then load a level after the exit animation. Buying double
 * money goes through the parental popup, and a success is animated through BuyDouble. Setup must
 * run before the first finish, and OnDestroy removes the static subscriptions.
 */
using UnityEngine;
using System.Collections;

public class GUIEnd : MonoBehaviour {

    [SerializeField] private TextMesh money;
    [SerializeField] private TextMesh distance;
    [SerializeField] private TextMesh distanceMesarument;
    [SerializeField] private BasicButton play;
    [SerializeField] private BasicButton retry;
    [SerializeField] private BasicButton cancel;

    

    [SerializeField] private BasicButton doubleButton;
    [SerializeField] private Animator doubleAnim;
    [SerializeField] private Transform heli;

    [SerializeField] private Animator anim;
    [SerializeField] private GameObject newRecord;
    [SerializeField] private ParticleSystem conffety;
    /// <summary>
    /// True once the money count-up has ended without the bonus, so a later purchase success can
    /// still animate it.
    /// </summary>
    private bool waitingDouble = false;
    private int initTime;
    [SerializeField] private AudioClip gameOverSound;
    [SerializeField] private ParentalControl parentalControl;
    [SerializeField] private AlertManager alert;


    [SerializeField] private GameObject retrySub;
    private Vector3 retryOPos;
    [SerializeField] private Transform retrySubD;
    [SerializeField] private GameObject cancelSub;
    private Vector3 cancelOPos;
    [SerializeField] private Transform cancelSubD;

    [SerializeField] private GuiEndRanking endRanking;
    [SerializeField] private AudioSource buySound;
    private float dist;
    public void Setup () {

        GM.finishGame += OnFinish;
        GM.startGame += delegate {
            initTime = System.Environment.TickCount;
        };
        gameObject.SetActive(false);
        retryOPos = retrySub.transform.localPosition;
        cancelOPos = cancelSub.transform.localPosition;
        //Click de "Continuar Viaje"
        play.onClick += delegate {
            ComputeDouble();
            AnimateButtonsDown(Application.loadedLevelName);
        };
        //Click de "Regresar a viajar"
        retry.onClick += delegate {
            ComputeDouble();
            AnimateButtonsDown(Application.loadedLevelName);
        };
        //Click de "Elegir Personaje"
        cancel.onClick += delegate {
            ComputeDouble();
            IM.StarsIn = IM.StartPoint.TV;
            AnimateButtonsDown("GameMode");
        };
        UserInfo.DoubleSuccess += OnDoubleSucess;
        UserInfo.DoubleFail += OnDoubleFail;
        parentalControl.Setup();
        alert.Setup();
        //Si el usuario no ha comprado el doble dinero, permite que lo haga
        if(!UserInfo.doubleCoin){
            ParentalControl.BuyAction += BuyParental;
            ParentalControl.OnClosed += CancelParental;
            //Click en doble dinero
            doubleButton.onClick += delegate {
                ParentalControl.Show(PopupPurchase.DoubleMoney);
                // Disabling the three buttons keeps a level from loading while the popup is open;
                // BuyParental or CancelParental re-enable them a second later.
                play.collider.enabled = false;
                retry.collider.enabled = false;
                cancel.collider.enabled = false;
            };
        }else
        //Sino desaparece el boton
            doubleButton.gameObject.SetActive(false);
        

        endRanking.Setup();
    }

    void Update () {
        // While the pointer is held, each sub-graphic moves to its pressed position only if its
        // own button is hit first; otherwise it goes back to the stored rest position.
        if(Input.GetMouseButton(0))
        {
            if(Mouse.hasCollidedFirst(retry.collider))
                retrySub.transform.localPosition = retrySubD.transform.localPosition;
            else 
                retrySub.transform.localPosition = retryOPos;
            if(Mouse.hasCollidedFirst(cancel.collider))
                cancelSub.transform.localPosition = cancelSubD.transform.localPosition;
            else 
                cancelSub.transform.localPosition = cancelOPos;
        }

    }

    /// <summary>
    /// The outcome is handled by OnDoubleSucess and OnDoubleFail, which Setup hooks to the UserInfo
    /// events.
    /// </summary>
    void BuyParental (string code) {
        UserInfo.DoubleCoin(code);
        if(doubleAnim != null)
        {
            doubleAnim.SetBool("Finish", true);
            doubleAnim.SetBool("Cancel", false);
        }
        Invoke("reactivateButtons",1);
        if(SoundEffectsStatic.Volume>0f)
            buySound.Play();
    }

    void reactivateButtons () {
        play.collider.enabled = true;
        retry.collider.enabled = true;
        cancel.collider.enabled = true;
    }
    void CancelParental () {
        Invoke("reactivateButtons",1);
    }

    //Animacion de los botones y al terminar carga el nivel
    void AnimateButtonsDown(string levelName){
        
        anim.SetBool("End", true);
        
        play.collider.enabled = false;
        retry.collider.enabled = false;
        cancel.collider.enabled = false;
        // Kept in a static field because Invoke cannot pass arguments to LoadAnotherLevel.
        levelToLoad = levelName;
        Invoke("LoadAnotherLevel", 0.5f);//Se cargará el nivel cuando termine la animacion

    }

    private static string levelToLoad;
    //Carga el siguiente nivel
    void LoadAnotherLevel () {
        ObvanorLoader.LoadLevel(levelToLoad);

    }
    void OnDestroy () {
        UserInfo.DoubleSuccess -= OnDoubleSucess;
        UserInfo.DoubleFail -= OnDoubleFail;
        ParentalControl.BuyAction -= BuyParental;
        ParentalControl.OnClosed -= CancelParental;

    }
    void testDouble () {
        OnDoubleSucess(null);
    }
    
    void OnDoubleSucess (string message) {
        AlertManager.Show(AlertManager.Alert.Success);
        // The bonus is animated here only if the count-up has already finished; otherwise the
        // count-up's completion handler decides.
        if(waitingDouble)
            BuyDouble();
    }
    void OnDoubleFail (string message) {
        AlertManager.Show(AlertManager.Alert.Fail);
        doubleAnim.SetBool("Finish", false);
        doubleAnim.SetBool("Cancel", true);
    }

    //Antes de esto se computan las distancias maximas y demás
    void OnFinish () {
        GM.canPause = false;
        PlayerProperties pp = GM.instance.mainPlayer.properties;
        // The amount shown is the main money before any doubling; ComputeDouble adds the bonus
        // only when a button is pressed.
        int start = pp.mainMoney;

        money.text = "00000";
        distance.text = "0.00";
        distanceMesarument.text = "Km";

        gameObject.SetActive(true);
        GetComponent<Animator>().SetBool("Anim02", true);
        waitingDouble = false;
        
        LeanTween.cancel(money.gameObject);
        LeanTween.update();

        // Counts from 0 up to start over one second after a three-second delay, padded to five
        // digits; for example, 42 shows as 00042.
        LeanTween.value(money.gameObject, (float val) => {
            int a = 0 + (int)val;
            if(a < 0)
                a = 0;
            money.text = a == 0 ? "00000" : a.ToString("00000");
        }, 0f, (float)start , 1f)
            .setEase(LeanTweenType.easeOutQuad)
            .setUseEstimatedTime(true)
            .setOnComplete(delegate {
                // Owners of double money get the bonus animation at once; for others,
                // waitingDouble lets a later purchase success trigger it.
                if(UserInfo.doubleCoin)
                    BuyDouble ();
                else
                    waitingDouble = true;
            })
            .setDelay(3f);

        // Best distance of the run; it feeds the record check, the distance tween and the score
        // post.
        dist = DistanceCounter.distanceMax;

        Invoke("HAHAHA", 0.1f);
        // The record is stored per level under the level name plus D, the same key GameGUI reads
        // for the player's own best.
        if(dist > PlayerPrefs.GetFloat(Application.loadedLevelName+"D" ,0f)){
            Vector3 oScale = newRecord.transform.localScale;
            newRecord.transform.localScale = V3.zero;
            LeanTween.scale(newRecord, oScale, 0.25f)
                .setEase(LeanTweenType.easeSpring)
                .setUseEstimatedTime(true)
                .setOnComplete(delegate {
                    LeanTween.scale(newRecord, oScale * 0.9f, 0.25f)
                        .setLoopPingPong();
                })
                .setDelay(4f);

            Invoke("PlayConfetty", 3);
            PlayerPrefs.SetFloat(Application.loadedLevelName + "D", dist);
        }else{
            newRecord.SetActive(false);
        }

        AudioSource.PlayClipAtPoint(gameOverSound, V3.zero);
        // Run time in milliseconds is the elapsed ticks since start minus both pause totals; a
        // negative result is replaced by a fixed 3000000.
        int time = System.Environment.TickCount - initTime - PauseMenu.pausedTime - DeathMenu.pausedTime;
        if(time < 0)
            time = 3000000;

        if(UserInfo.newInfo == null)
        {
            Debug.Log("You're not logged");
        }
		else {
			System.Collections.Hashtable hash = new System.Collections.Hashtable();

            hash.Add("tourneyCode", UserInfo.newInfo.Track);
            // The device ID goes under challengeId for a challenge and under deviceId otherwise;
            // the same flag picks the endpoint.
            hash.Add(Challenges.isAChallenge ? "challengeId" : "deviceId", UserInfo.newInfo.DeviceID);
            hash.Add("score", dist);
            hash.Add("secondaryMoney", pp.money);

            StartCoroutine(
            Web.QUERY(
                Web.baseURL + 
                (Challenges.isAChallenge ? "/api/update_score_challenge" : "/api/update_score_tourney"), 
                hash ,
                delegate (string response) {
                    Debug.Log(response);
                    
                    // The challenge flag is cleared only on a successful response, so after a
                    // failed post the next run is still treated as a challenge.
                    Challenges.isAChallenge = false;
                }, 
                delegate (string errorRes) {
                    Debug.Log(errorRes);
                } , 
                Web.method.POST
                ));
		} 
	
    }

    void HAHAHA () {
        LeanTween.cancel(distance.gameObject);
        LeanTween.update();
        // Counts from 0 to the run's best distance over one second after a four-second delay,
        // shown in thousands through UpdateDistance.
        LeanTween.value(distance.gameObject, UpdateDistance, 0f, dist, 1f)
            .setEase(LeanTweenType.easeOutQuad)
            .setUseEstimatedTime(true)
            .setDelay(4f)
            .setIgnoreTimeScale(true);
    }
    void UpdateDistance (float val) {
        distance.text = ((val)/1000f).ToString("N");
    }


    /// <summary>
    /// Coroutine that posts the distance and the formatted time to a ranking endpoint, then checks
    /// the reply's success field. serie comes from the level name and stays 0 for any level not
    /// listed.
    /// </summary>
    IEnumerator SendToServer (float distance, int time) {
        int serie = 0;
        switch (Application.loadedLevelName) {
            case "Level_ben10":
            serie = 0;
            break;
            case "Level_gumball_2":
            serie = 1;
            break;
            case "Level_RegularS_2":
            serie = 2;
            break;
            case "Ice_kingdom":
            serie = 3;
            break;
        }

            WWWForm form = new WWWForm ();
            form.AddField ("userId", string.IsNullOrEmpty(UserInfo.userID) ? SystemInfo.deviceName : UserInfo.userID);
            form.AddField ("userName", UserInfo.userName);
            form.AddField ("serie",  serie);
            form.AddField ("distance", Mathf.RoundToInt(distance));

            // TimeSpan text is hh:mm:ss, plus a fraction when there is one. Dropping the first
            // three characters leaves minutes and seconds: 00:01:05.5000000 becomes 01:05.50, and
            // 00:01:05 becomes 01:05.00.
            string timeText = System.TimeSpan.FromMilliseconds(time).ToString();
            form.AddField ("time", timeText.Length > 8 ? timeText.Substring (3, 8) : timeText.Substring(3) + ".00");
        
            string data;
            using (WWW web = new WWW ("http://ranking-host.example/obvanor/web/api/user/ranking_update/", form)) {
                yield return web;
                if(!string.IsNullOrEmpty(web.error)){
                    Debug.LogError("Sending problem");
                    yield break;
                }
                data = web.text;
            }
            int index = StringHelper.findIndexSubString (data, "\"success\"", 0, 1);
            if(index < 0){
                Debug.LogError("Return file not default");
                yield break;
            }
            // Reads the five characters two past the colon after the success key and logs an error
            // if they spell false.
            index = StringHelper.findIndexChar (data, ':', index, 1) + 2;
            if (data.Substring (index, 5).Equals ("false")) {
                Debug.LogError("Sending parameter incorrect");
                yield break;
            }

    }


    void PlayConfetty () {
        conffety.Play();
    }

    void BuyDouble () {
        PlayerProperties pp = GM.instance.mainPlayer.properties;
        // startDif is the money gained this run, and the tween shows startMainMoney plus a value
        // going from 0 to that gain; for example, a start of 100 and a current 130 counts from 100
        // to 130.
        int startDif = pp.mainMoney - pp.startMainMoney;

        LeanTween.value(money.gameObject, (float val) => {
            int a = pp.startMainMoney + (int)val;
            if(a < 0)
                a = 0;
            money.text = a == 0 ? "00000" : a.ToString("00000");
        }, 0f, (float)startDif , 1f)
            .setEase(LeanTweenType.easeOutQuad)
            .setUseEstimatedTime(true)
            .setDelay(0.5f);
    }

    void LateUpdate () {
        // Spins the heli 900 degrees per second around z on scaled time.
        heli.Rotate(0, 0, Time.deltaTime * 900);
    }
    void ComputeDouble () {
        if(UserInfo.doubleCoin)
        {
            PlayerProperties pp = GM.instance.mainPlayer.properties;
            // Adds the run's gain a second time; for example, 100 at start and 130 now becomes
            // 160. Each exit button calls this before its colliders are disabled.
            pp.mainMoney += pp.mainMoney - pp.startMainMoney;
        }
    }
}
