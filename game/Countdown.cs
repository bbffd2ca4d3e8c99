/*
 * Runs the pre-race countdown when GM.countdown fires. After a one-second pause it shows each
 * digit object for a second with a spring scale from 2.5x down to 1x, then calls GM.startGame.
 */
using System.Collections;
using UnityEngine;

public class Countdown : MonoBehaviour {

    [SerializeField]
    private AudioSource countdownAudio;

    public GameObject[] counter;
    
    private void Awake() {
        GM.countdown += OnCountdown;
        foreach (var digit in counter) {
            digit.SetActive(false);
        }
    }

    private void OnCountdown() {
        StartCoroutine(Animate());
    }

    private IEnumerator Animate() {
        // One WaitForSeconds instance is reused for every one-second pause.
        var wait = new WaitForSeconds(1);
        yield return wait;
        // Walks the array backwards. With three digits, elements 2, 1 and 0 are shown in that
        // order.
        for (int i = counter.Length - 1; i >= 0; i--) {
            var digit = counter[i];
            digit.SetActive(true);
            var oscale = digit.transform.localScale;
            LeanTween.value(gameObject, (value) => {
                digit.transform.localScale = oscale * value;
            }, 2.5f, 1f, 0.95f).setEase(LeanTweenType.easeSpring);
            yield return wait;
            digit.SetActive(false);

            // The tick plays after each digit hides, and only when the music volume is above zero.
            if (MusicStatic.Volume > 0) {
                countdownAudio.Play();
            }
        }
        InitGame();
    }

    private void InitGame() {
        if(GM.startGame != null) {
            GM.startGame();
        }
    }
}
