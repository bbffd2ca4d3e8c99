/*
 * Counts distinct animations the player has triggered, out of 24, and briefly flashes the count
 * and a four-stage meter each time a new one is found.
 */
using UnityEngine;

public class AnimCounter : MonoBehaviour {
	const int numeroAnims = 24;

	/// <summary>
	/// Saved count; the setter caps it at numeroAnims, so increments past 24 leave it at 24.
	/// </summary>
	int animsDescobertas{
		get{ return CryptoPlayerPrefs.GetInt("UnlockedAnims", 0); }
		set{ CryptoPlayerPrefs.SetInt("UnlockedAnims", value > numeroAnims ? numeroAnims : value); }
	}

	public TextMesh texto;
	public GameObject obvanor;
	public SpriteRenderer xpMeter;
	[SerializeField] Sprite[] fillSprites = new Sprite[4];

	void Start () {
		// In Arabic the total comes first, e.g. 24 / 5 instead of 5 / 24; both objects start
		// transparent until a discovery.
		texto.text = LocalizationManager.Language == SystemLanguage.Arabic ? numeroAnims + " / " + animsDescobertas : animsDescobertas + " / " + numeroAnims;
		xpMeter.color = new Color(1,1,1,0);
		texto.renderer.material.color = new Color(1,1,1,0);
	}

	public void firedAnimation(string animation){
		// The animation name is its own saved key, so each one counts once.
		if (CryptoPlayerPrefs.HasKey(animation)){
			return;
		}
		
		CryptoPlayerPrefs.SetInt(animation, 1);
		animsDescobertas++;
		texto.text = LocalizationManager.Language == SystemLanguage.Arabic ? 
			numeroAnims + " / " + animsDescobertas : 
			animsDescobertas + " / " + numeroAnims;
		
		// Stage size is floor(24/4) = 6, so the sprite changes at 6, 12, 18 and 24.
		if (animsDescobertas == Mathf.FloorToInt((float)numeroAnims/4) * 1) {
			xpMeter.sprite = fillSprites[0];
		}else if (animsDescobertas == Mathf.FloorToInt((float)numeroAnims/4) * 2) {
			xpMeter.sprite = fillSprites[1];
		}else if (animsDescobertas == Mathf.FloorToInt((float)numeroAnims/4) * 3) {
			xpMeter.sprite = fillSprites[2];
		}else if (animsDescobertas == Mathf.FloorToInt((float)numeroAnims/4) * 4) {
			xpMeter.sprite = fillSprites[3];
		}

		// Fade in 0.5 s, hold 1 s, fade out 0.5 s.
		LeanTween.alpha(xpMeter.gameObject, 1, 0.5f).setOnComplete(delegate{
			LeanTween.alpha(xpMeter.gameObject, 0, 0.5f).setDelay(1);
		});
		
		LeanTween.alpha(texto.gameObject, 1, 0.5f).setOnComplete(delegate{
			LeanTween.alpha(texto.gameObject, 0, 0.5f).setDelay(1);
		});
	}
}
