using UnityEngine;

public class GameGUI : MonoBehaviour {
    [SerializeField] private ShowAndHideAnim[] objects;
    [SerializeField] private ShowHideAnim skip;
    [SerializeField] private BasicButton skipButton;

    [SerializeField] private TextMesh firstPlaceName;
    [SerializeField] private TextMesh firstPlaceDistance;


	void Awake () {
        GM.startGame += OnStartGame;
        GM.finishGame += OnFinishGame;
        GM.countdown += OnCountdown;

        skipButton.onClick += delegate {
            if(GM.introAnimationCancel != null)
                GM.introAnimationCancel();            
        };
        RankingTournament.RankingUser firstUser = null;
        if(RankingTournament.levelRanking!=null && RankingTournament.levelRanking.ContainsKey(Application.loadedLevelName))
        {
            var list = RankingTournament.levelRanking[Application.loadedLevelName];
            if(list != null && list.Count > 0)
                firstUser = list[0];
            string uid = string.IsNullOrEmpty(UserInfo.userID) ? SystemInfo.deviceName : UserInfo.userID;
            RankingTournament.RankingUser pUser = null;
            foreach(var u in list)
            {
                if(u.id.Equals(uid))
                {
                    pUser = u;
                    break;
                }
            }
            if(pUser == null)
            {
                float myDist = Mathf.RoundToInt(PlayerPrefs.GetFloat(Application.loadedLevelName +"D", 0));
                
                if(firstUser == null)
                {
                    pUser = new RankingTournament.RankingUser();
                    pUser.name=string.IsNullOrEmpty(UserInfo.userName) ? "You" : UserInfo.userName;
                    pUser.distance=Mathf.RoundToInt(myDist);
                    firstUser = pUser;
                }else if(myDist > firstUser.distance)
                {
                    pUser = new RankingTournament.RankingUser();
                    pUser.name=string.IsNullOrEmpty(UserInfo.userName) ? "You" : UserInfo.userName;
                    pUser.distance=Mathf.RoundToInt(myDist);
                    firstUser = pUser;
                }
            }
        }
        if(Tournaments.FirstPlaceUser != null)
        {
            firstPlaceName.transform.localScale = Vector3.one * 0.127f;
            Vector3 p = firstPlaceName.transform.localPosition;
            p.x = 0.529f;
            firstPlaceName.transform.localPosition = p;
            firstPlaceName.text = Tournaments.FirstPlaceUser.name;
            firstPlaceDistance.text = (Tournaments.FirstPlaceUser.distance / 1000f).ToString ("N")+ " Km";
        }else{
            firstPlaceName.transform.parent.gameObject.SetActive(false);
        }
    }

    void Start () {
        foreach(ShowAndHideAnim obj in objects)
            obj.HideImd();
        skip.HideImd();
        if(GM.introAnimation != null)
            GM.introAnimation += OnIntro;

        GM.startGame += delegate {
            if(GM.tutorial != null)
                InvokeRepeating("FindTutorial", 0f, 0.25f
                );
        };
    }
    void OnIntro () {
        skip.Show();
    }

    void OnCountdown () {
        skip.Hide();
    }

	void OnStartGame () {

        foreach(ShowAndHideAnim obj in objects)
            obj.Show();
        skip.Hide();
	}
    void OnFinishGame () {
        foreach(ShowAndHideAnim obj in objects)
            obj.Hide();
    }
    void FindTutorial () {
        PlayerBase mainPlayer = GM.instance.mainPlayer;
        RaycastHit hit;
        if(Physics.Raycast(mainPlayer.transform.position + V3.down * 0.75f
                    , V3.forward, out hit, 20f, mainPlayer.groundHit.layer))
        {
            RaycastHit hit2;
            if( Physics.Raycast(mainPlayer.transform.position + V3.up * 1.25f
                    , V3.forward, out hit2, 16f, mainPlayer.groundHit.layer))
            {
                if(180 - Vector3.Angle(mainPlayer.transform.forward, hit2.normal) < 45)
                {
                    if(GM.tutorial != null)
                        GM.tutorial(1);
                    Invoke("Tut03", 5f);
                }
            }else if(hit.distance < 15.0f && 180 - Vector3.Angle(V3.forward, hit.normal) < 45)
            {
                if(GM.tutorial != null)
                    GM.tutorial(0);
            }
        }
        if(GM.tutorialShowed)
            CancelInvoke("FindTutorial");
    }
    void Tut03 () {
        if(GM.tutorial != null)
            GM.tutorial(2);
    }
}
