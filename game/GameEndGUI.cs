/*
 * Shows the finish results four seconds after the finish event: the run's money and a place
 * sprite. Positions 0 to 2 map to the first three sprites, and any other value maps to the fourth.
 * The first press of continue advances the score animation to its final state, and a second press
 * reloads the current level.
 */
using UnityEngine;

public class GameEndGUI : MonoBehaviour {
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;

    public BasicButton continueButton;
    public TextMesh money;


    public SpriteRenderer position;
    public Sprite pos1;
    public Sprite pos2;
    public Sprite pos3;
    public Sprite pos4;

    public Animator scoreAnimation;

    public void Setup () {
        gameObject.SetActive(false);

        GM.finishGame += OnFinish;

        continueButton.onClick += () => {

            if(scoreAnimation.GetBool("scoreFinal"))
            {
                Loader.Load(Application.loadedLevelName);

            }
            else
            {

                scoreAnimation.SetBool("scoreFinal", true);

            }
        };




    }

    void OnFinish () {
        money.text = GM.instance.mainPlayer.properties.money.ToString();

        switch(GM.instance.mainPlayer.properties.position)
        {
            case 0:
            position.sprite = pos1;
            break;
            case 1:
            position.sprite = pos2;
            break;
            case 2:
            position.sprite = pos3;
            break;
            case 3:
            default:
            position.sprite = pos4;
            break;
        }

        Invoke("StartAnimation", 4f);
    }
    void StartAnimation () {
        gameObject.SetActive(true);
    }



}
