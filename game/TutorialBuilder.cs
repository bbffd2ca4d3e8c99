/*
 * Shows tutorial hints one at a time. The text and balloon at index grow to their scene scale,
 * stay until ten seconds pass or action[index] turns true, then shrink, and the next pair follows.
 * The last pair, the exit or no-more button, or a fallback delay fades the object out and destroys
 * it. Start resets the static index and action, which other code can read or set.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialBuilder : MonoBehaviour {

    public ButtonPressColor exit;
    public ButtonPressColor noMore;
    public List<GameObject> texts;
    public List<GameObject> ballons;
    private float timer;
    public static List<bool> action = new List<bool>() ;
    public static int index = 0;

    private static  TutorialBuilder  inst;
    private List<Vector3> scaleBackText = new List<Vector3>();
    private List<Vector3> scaleBackBall = new List<Vector3>();

    void Awake()
    {
        inst = this;
    }

	void Start () {
        // A stored 0 comes from the no-more button. Destroy is deferred, so the rest of Start
        // still runs this frame.
        int showTuto = CryptoPlayerPrefs.GetInt("ShowTuto", 1);
        if (showTuto == 0)
        {
            completeDestroy();
        }

        index = 0;
        action = new List<bool>();
        for (int _i = 0; _i < texts.Count; _i++)
        {
            action.Add(false);
        }

        for (int _i = 0; _i < texts.Count; _i++)
        {
            scaleBackText.Add(texts[_i].transform.localScale);
            texts[_i].transform.localScale = Vector3.zero;
        }
        for (int _i = 0; _i < ballons.Count; _i++)
        {
            scaleBackBall.Add(ballons[_i].transform.localScale);
            ballons[_i].transform.localScale = Vector3.zero;
        }

        // The fallback fade starts after ten seconds per hint plus five, so three texts give 35
        // seconds.
        iTween.ColorTo(gameObject, iTween.Hash("a", 0, "easetype", "easeInQuad", "OnComplete", "completeDestroy", "time", 0.5f, "delay", texts.Count * 10 + 5));
	}
	
	void Update () {
        if (exit.click)
        {
            TutorialBuilder.Hide();
        }
        else if (noMore.click)
        {
            iTween.ColorTo(gameObject, iTween.Hash("a", 0, "easetype", "easeInQuad", "OnComplete", "completeDestroy", "time", 0.5f));
            CryptoPlayerPrefs.SetInt("ShowTuto", 0);
        }

        // Zero marks a new hint. Adding deltaTime moves timer off zero, so the grow tweens start
        // only once.
        if (timer == 0)
        {
            iTween.ScaleTo(texts[index], iTween.Hash("scale", scaleBackText[index], "easetype", "easeInOutExpo", "time", 1f));
            iTween.ScaleTo(ballons[index], iTween.Hash("scale", scaleBackBall[index], "easetype", "easeInOutExpo", "time", 1f));

            timer += Time.deltaTime;
        }
        else if (timer >= 10 || action[index])
        {
            
            iTween.ScaleTo(texts[index], iTween.Hash("scale", Vector3.zero, "easetype", "easeInOutExpo", "time", 1f));
            iTween.ScaleTo(ballons[index], iTween.Hash("scale", Vector3.zero, "easetype", "easeInOutExpo", "time", 1f));
            
            if (index < texts.Count - 1)
            {
                index++;
                timer = 0;
            }
            else
            {
                index = 0;
                // desapear Tutorial
                iTween.ColorTo(gameObject, iTween.Hash("a", 0, "easetype", "easeInQuad", "OnComplete", "completeDestroy", "time", 0.5f));
                // -100 keeps timer off zero and below ten while the fade runs.
                timer = -100;
            }
        }
        else
        {
            timer += Time.deltaTime;
        }
	}

    void completeDestroy()
    {
        Destroy(gameObject);
        Destroy(this);
    }

    public static void Hide()
    {
        // Unity's == reports a destroyed instance as null, so Hide does nothing once the tutorial
        // is gone.
        if (inst == null)
            return;

        iTween.ColorTo(inst.gameObject, iTween.Hash("a", 0, "easetype", "easeInQuad", "OnComplete", "completeDestroy", "time", 0.5f));
    }
}
