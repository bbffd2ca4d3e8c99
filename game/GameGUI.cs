/*
 * Drives the in-game HUD from the game events. The skip control shows during the intro and hides
 * at countdown or start, while the HUD objects show at start and hide at finish. Awake works out a
 * first-place entry from the level ranking and the saved best, then labels the first-place panel
 * from Tournaments.FirstPlaceUser or hides it. Once the game starts, FindTutorial polls every
 * quarter second with raycasts ahead of the player until the tutorial is marked shown.
 */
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
            // The player is matched by user ID, or by the device name when no ID is set.
            string uid = string.IsNullOrEmpty(UserInfo.userID) ? SystemInfo.deviceName : UserInfo.userID;
            RankingTournament.RankingUser playerUser = null;
            foreach(var user in list)
            {
                if(user.id.Equals(uid))
                {
                    playerUser = user;
                    break;
                }
            }
            if(playerUser == null)
            {
                // If the player is not in the list, the rounded saved best for this level becomes
                // the leader only when there is no leader or it is larger; for example, 1200 beats
                // a leader at 1100.
                float myDist = Mathf.RoundToInt(PlayerPrefs.GetFloat(Application.loadedLevelName +"D", 0));
                
                if(firstUser == null)
                {
                    playerUser = new RankingTournament.RankingUser();
                    playerUser.name=string.IsNullOrEmpty(UserInfo.userName) ? "You" : UserInfo.userName;
                    playerUser.distance=Mathf.RoundToInt(myDist);
                    firstUser = playerUser;
                }else if(myDist > firstUser.distance)
                {
                    playerUser = new RankingTournament.RankingUser();
                    playerUser.name=string.IsNullOrEmpty(UserInfo.userName) ? "You" : UserInfo.userName;
                    playerUser.distance=Mathf.RoundToInt(myDist);
                    firstUser = playerUser;
                }
            }
        }
        if(Tournaments.FirstPlaceUser != null)
        {
            firstPlaceName.transform.localScale = Vector3.one * 0.127f;
            Vector3 namePosition = firstPlaceName.transform.localPosition;
            namePosition.x = 0.529f;
            firstPlaceName.transform.localPosition = namePosition;
            firstPlaceName.text = Tournaments.FirstPlaceUser.name;
            // Example: a distance of 1500 shows as 1.50 Km.
            firstPlaceDistance.text = (Tournaments.FirstPlaceUser.distance / 1000f).ToString ("N")+ " Km";
        }else{
            firstPlaceName.transform.parent.gameObject.SetActive(false);
        }
    }

    void Start () {
        foreach(ShowAndHideAnim item in objects)
            item.HideImd();
        skip.HideImd();
        // OnIntro subscribes only if introAnimation already has handlers, so with none the skip
        // control stays hidden.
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

        foreach(ShowAndHideAnim item in objects)
            item.Show();
        skip.Hide();
	}
    void OnFinishGame () {
        foreach(ShowAndHideAnim item in objects)
            item.Hide();
    }
    void FindTutorial () {
        PlayerBase mainPlayer = GM.instance.mainPlayer;
        RaycastHit hit;
        // The lower ray starts 0.75 below the player and looks 20 units ahead. If the upper ray
        // from 1.25 above also hits a surface facing back within 45 degrees, step 1 shows and step
        // 2 follows five seconds later. Otherwise, a lower hit closer than 15 whose surface faces
        // back within 45 degrees shows step 0.
        if(Physics.Raycast(mainPlayer.transform.position + V3.down * 0.75f
                    , V3.forward, out hit, 20f, mainPlayer.groundHit.layer))
        {
            RaycastHit upperHit;
            if( Physics.Raycast(mainPlayer.transform.position + V3.up * 1.25f
                    , V3.forward, out upperHit, 16f, mainPlayer.groundHit.layer))
            {
                if(180 - Vector3.Angle(mainPlayer.transform.forward, upperHit.normal) < 45)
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
        // Polling stops only once tutorialShowed is set, which this method does not set itself.
        if(GM.tutorialShowed)
            CancelInvoke("FindTutorial");
    }
    void Tut03 () {
        if(GM.tutorial != null)
            GM.tutorial(2);
    }
}
