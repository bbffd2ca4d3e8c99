/*
 * Sets up the race scene and drives its start. Awake registers the shared assets, picks the main
 * player, measures the track along z and prepares each menu; Start then runs either the intro
 * animation hook or the start-game hook at the end of the first frame. The static Action
 * properties are hooks that other components assign and this class invokes. They, along with
 * instance, are static, so they outlive the scene and are cleared on destroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GM : MonoBehaviour {

    public PlayerBase[] players;

    public PlayerBase mainPlayer { get; private set; }
    public int mainPlayerIndex { get; private set; }
    public Dictionary<Transform, PlayerBase> playersMovement { get; private set; }

    public static System.Action introAnimation {
        get; set;
    }
    public static System.Action introAnimationStart {
        get; set;
    }
    public static System.Action introAnimationCancel {
        get; set;
    }
    public static System.Action presetPlayers {
        get; set;
    }
    public static System.Action countdown {
        get; set;
    }
    public static System.Action startGame {
        get; set;
    }
    public static System.Action finishGame {
        get; set;
    }
    public static System.Action pause {
        get; set;
    }
    public static System.Action unpause {
        get; set;
    }
    public static System.Action cameraShake {
        get; set;
    }

    public static System.Action<int> tutorial {
        get; set;
    }

    public static System.Action tutorialComplete {
        get; set;
    }

    public static System.Action continueGame {
        get; set;
    }

    public static System.Action<float, float> zoom {
        get; set;
    }

    public float originPoint { get; private set; }
    public float finishPoint { get; private set; }
    public float trackDistance { get; private set; }
    public float plusSpeedForDistance = 5;

    [SerializeField] private PauseMenu pauseMenu;
    [SerializeField] private DeathMenu deathMenu;
    [SerializeField] private GUIEnd guiEnd;
    [SerializeField] private TutorialGameplay tutorialGameplay;

    public GameObject powerUpWave;
    public static bool tutorialShowed = false;

    public List<Transform> respawnPoints { get; set; }

    [SerializeField] private InGameStoreManager store;
    [SerializeField] private UIParentalControl parental;
    [SerializeField] private UIResponse response;

    public static bool canPause { get; set; }

    public static IntroAnimation.Type raceType;

    public static Transform cameraEscape;

    public static bool powerUpReady;

    public static GM instance { get; private set; }

    void Awake() {
        LeanTween.init(8000);
        GM.instance = this;

        // Runs first so GameplayAssets.instance is set before anything later in Awake or in other
        // scripts uses it.
        GetComponent<GameplayAssets>().Init();

        // The first entry of players is always the main player, so the array must hold at least
        // one element.
        mainPlayer = players[0];
        mainPlayerIndex = 0;

        // Keys each player by its Transform so isMainPlayer can look players up; Add throws if two
        // entries share a Transform.
        playersMovement = new Dictionary<Transform, PlayerBase>(players.Length);
        foreach (PlayerBase player in players) {
            playersMovement.Add(player.transform, player);
        }

        // Distance is measured on z only. For example, with origin 10 and no object tagged
        // FinishLine, finishPoint is 110 and trackDistance is 100.
        originPoint = mainPlayer.transform.position.z;
        GameObject finish = GameObject.FindGameObjectWithTag("FinishLine");
        if (finish != null) {
            finishPoint = finish.transform.position.z;
        } else {
            finishPoint = originPoint + 100;
        }
        trackDistance = finishPoint - originPoint;

        respawnPoints = new List<Transform>();

        // Menus are set up after the players and track values exist.
        pauseMenu.Setup();
        deathMenu.Setup();
        guiEnd.Setup();
        tutorialGameplay.Setup();
        store.Setup();
        parental.Setup();
        response.Setup();

        canPause = true;
    }

    IEnumerator Start() {
        // Waiting until the end of the first frame lets other components' Awake and Start register
        // their hooks before one is chosen.
        yield return new WaitForEndOfFrame();

        if (introAnimation == null) {
            startGame();
        } else {
            introAnimation();
        }

        mainPlayer.properties.mainMoney = mainPlayer.properties.mainMoney;

        // CleanMemory runs at once and then every 5 seconds.
        InvokeRepeating("CleanMemory", 0, 5);
    }

    void CleanMemory() {
        System.GC.Collect();
    }

    void OnDestroy() {
        // Clears the static hooks so handlers from a destroyed scene are not invoked in the next
        // one.
        instance = null;
        introAnimation = null;
        introAnimationStart = null;
        introAnimationCancel = null;
        presetPlayers = null;
        countdown = null;
        startGame = null;
        finishGame = null;
        pause = null;
        unpause = null;
        cameraShake = null;
        tutorial = null;
        tutorialComplete = null;
        continueGame = null;
        zoom = null;
    }

    public bool isMainPlayer(Transform player) {
        // Throws KeyNotFoundException for a Transform that is not in players.
        return playersMovement[player] == mainPlayer;
    }

    void OnApplicationPause(bool pauseStatus) {
        // Pauses only when the app goes to the background, pausing is allowed and a handler is
        // registered.
        if (pauseStatus && canPause && pause != null) {
            pause();
        }
    }

    void Update() {
        MouseUpdate.Locked = false;
        EditionManager.LockButtons = false;
    }
}
