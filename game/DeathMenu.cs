/*
 * Shows a paid continue prompt after the player is repositioned. Time is frozen and a five-step
 * countdown runs on real time; paying resumes play, and letting the countdown run out ends the
 * game. Setup must run first to hook the reposition and button events, and Continue starts each
 * prompt. Each way out of the prompt adds the frozen interval to pausedTime. The price starts at
 * startMoney and grows by increment after each paid continue.
 */
using UnityEngine;

public class DeathMenu : MonoBehaviour 
{
    [SerializeField] private int startMoney = 4;
    [SerializeField] private int increment = 2;
    [SerializeField] private TextMesh price;
    [SerializeField] private BasicButton button;
    [SerializeField] private Renderer back;
    [SerializeField] private ShowAndHideIgnore[] anims;

    [SerializeField] private GameObject countdownSprite;
    [SerializeField] private TextMesh countdown;
    [SerializeField] private Renderer lightCountdown;
    [SerializeField] private AudioSource countdownAudio;
    private int count;
    private int money;
    private int initTime;
    /// <summary>
    /// Milliseconds the prompt kept the game frozen, summed since Setup; GUIEnd subtracts it from
    /// the measured run time.
    /// </summary>
    public static int pausedTime {
        get;private set; 
    }
    private Vector3 oScale;
	public void Setup () 
    {
        pausedTime = 0;
        money = startMoney;
        oScale = Vector3.one * 1.242f;
        GM.instance.mainPlayer.playerFall.repositioned += delegate {
            // Cancels any running backdrop fade so an older tween cannot overwrite the new fade
            // from alpha 0.
            LeanTween.cancel(back.gameObject);
            LeanTween.update();
            GM.canPause = false;
            Color c = back.material.color;
            c.a = 0;
            back.material.color = c;
            // The fade uses estimated, unscaled time because Continue sets timeScale to 0 right
            // after.
            LeanTween.value(back.gameObject, delegate(float val) {
                c = back.material.color;
                c.a = val;
                back.material.color = c;
            }, 0f, 0.5f, 0.5f).setUseEstimatedTime(true).setIgnoreTimeScale(true)
                .setEase(LeanTweenType.easeOutQuad);

            gameObject.SetActive(true);
            Continue();
        };

        button.onClick += delegate {

            // While a LockButton invoke is pending, in the second after the countdown ends, clicks
            // are ignored.
            if(IsInvoking("LockButton"))
                return;

            if(GM.instance.mainPlayer.properties.mainMoney < money)
            {
                //Show Store
                LeanTween.cancel(lightCountdown.gameObject);
                // Setting count to 1000 keeps the countdown from reaching zero while the store is
                // open; Continue resets it to 5 when the store closes.
                count = 1000;
                InGameStoreManager.Show(delegate {
                    pausedTime += System.Environment.TickCount - initTime;
                    Continue();
                });
                return;
            }
            
            foreach(ShowAndHideIgnore obj in anims)
                obj.Hide(false);
            button.collider.enabled = false;
            OnRestartGame();
            if(LeanTween.isTweening(lightCountdown.gameObject))
                LeanTween.cancel(lightCountdown.gameObject);


            LeanTween.cancel(back.gameObject);
            LeanTween.update();
            LeanTween.alpha(back.gameObject, 0, 0.25f).setIgnoreTimeScale(true);
            LeanTween.scale(countdownSprite, V3.zero, 0.25f);
            // Example: with startMoney 4 and increment 2, the first continue costs 4, the second 6
            // and the third 8.
            GM.instance.mainPlayer.properties.mainMoney -= money;
            money += increment;
            GM.canPause = true;
            if (GM.continueGame != null)
            {
                GM.continueGame();
            }
        };
        foreach(ShowAndHideIgnore obj in anims)
            obj.Setup();
	}
	void Continue () 
    {
        Time.timeScale = 0;
        initTime = System.Environment.TickCount;
        if(LeanTween.isTweening(countdownSprite))
            LeanTween.cancel (countdownSprite);
        LeanTween.scale(countdownSprite, oScale, 0.5f).setUseEstimatedTime(true);
        foreach(ShowAndHideIgnore anim in anims){
            if(anim.setup == false)
                anim.Setup();
            anim.Show(false);
        }
        count = 5;
        countdown.text = count.ToString();
        price.text = money.ToString();
        Countdown();

        PlayerProperties pp = GM.instance.mainPlayer.properties;

        float dist =  pp.endPos.z - pp.startPos.z;
        if(dist < 100)
            Social.ReportProgress ("YOUR_ACHIEVEMENT_ID", 100, delegate(bool success) {});
	}
    void OnRestartGame () 
    {
        gameObject.SetActive(false);
        Time.timeScale = 1;
        pausedTime += System.Environment.TickCount - initTime;

        button.collider.enabled = true;

    }
    void Countdown () 
    {
        // Each step plays the sound, shows the current number and calls itself again after a
        // one-second light tween. Starting from 5 it shows 5 down to 1, then count is 0 and the
        // game finishes.
        if(count == 0){
            pausedTime += System.Environment.TickCount - initTime;
            if(GM.finishGame != null)
                GM.finishGame();
            Time.timeScale = 1;
            foreach(ShowAndHideIgnore anim in anims)
                anim.Hide(false);
            LeanTween.scale(countdownSprite, Vector3.zero, 0.5f).setUseEstimatedTime(true);
         
            // LockButton has an empty body; its pending invoke only marks the one-second window
            // that the button handler checks.
            Invoke("LockButton", 1f);
           
        }else {
            countdownAudio.volume = SoundEffectsStatic.Volume;
            countdownAudio.Play();
            LeanTween.alpha(lightCountdown.gameObject, 0.5f, 1).setUseEstimatedTime(true).setOnComplete(Countdown);
            countdown.text = count.ToString();
            --count;
        }

    }

    void LockButton (){

    }
}
