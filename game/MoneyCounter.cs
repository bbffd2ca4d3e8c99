/*
 * Drives the HUD money counter and its pickup animations. Start subscribes to three
 * PlayerProperties events. gotCoin flies a coin, or a star for main items, from the pickup's
 * on-screen spot to a HUD target and then pulses the coin icon. gotMainMoney does the same with
 * the main-money object and icon. mainMoneyChange rewrites the text after animationTime so the
 * number changes as the flying object lands.
 */
using UnityEngine;
using System.Collections;

public class MoneyCounter : MonoBehaviour 
{
	[SerializeField]
	TextMesh moneyText;

	[SerializeField]
	[Range(0,5)]
	float animationTime;

	/// <summary>
	/// One WaitForSeconds of animationTime shared by every delayed text update.
	/// </summary>
	WaitForSeconds wait;

	[SerializeField]
	GameObject coin;

	GameObject star;

	[SerializeField]
	Transform animateTo;

	[SerializeField]
	Camera gameCamera;

	[SerializeField]
	GameObject coinAnim;
	/// <summary>
	/// Rest scale of the coin icon, captured in Start; each pulse restarts from it.
	/// </summary>
	Vector3 coinOScale;

	//MainMoney
	[SerializeField]
	GameObject objectMain;

	[SerializeField]
	Transform animateToMain;

	[SerializeField]
	GameObject mainAnim;
	Vector3 mainOScale;

	void Start()
	{
		PlayerProperties p = GM.instance.mainPlayer.properties;

		star = (GameObject) Resources.Load("Prefabs/MiniStar", typeof(GameObject));

		// "##,#" groups thousands and the commas become dots, so 1234567 shows as 1.234.567 where
		// commas are the group separator; zero formats to an empty string, hence the explicit "0".
		moneyText.text = p.mainMoney > 0 ? p.mainMoney.ToString("##,#").Replace(",", ".") : "0";

		p.gotCoin += OnGotCoin;

		//Show money change from other actions
		StartCoroutine(DelayMainMoney(p.mainMoney));
		p.mainMoneyChange += OnMainMoneyChange;
		p.gotMainMoney += OnGotMainMoney;

		// wait is created after the first DelayMainMoney call in Start, so that coroutine yields
		// null and writes the text after one frame.
		wait = new WaitForSeconds(animationTime);

		coinOScale = coinAnim.transform.localScale;
		mainOScale = mainAnim.transform.localScale;
	}

	/// <summary>
	/// Waits animationTime, clamps negatives to zero, then writes the formatted amount.
	/// </summary>
	IEnumerator DelayMoney(int money)
	{
		yield return wait;
		if(money < 0)
			money = 0;
		moneyText.text = money > 0 ? money.ToString("##,#").Replace(",", ".") : "0";
	}

	void OnGotCoin(Vector3 coinPos, bool mainItem = false)
	{
		// Converts the world pickup point to the game camera's screen position, then to a point 15
		// units in front of Camera.main, so the effect appears in HUD space at the same spot.
		coinPos = gameCamera.WorldToScreenPoint(coinPos);
		coinPos.z = 15;
		coinPos = Camera.main.ScreenToWorldPoint(coinPos);
		GameObject fly = Instantiate(mainItem ? star : coin, coinPos, Quaternion.Euler(0, 335, 270)) as GameObject;
		fly.layer = gameObject.layer;
		fly.transform.localScale *= 1.5f;
		// Main items fly to this counter's own position instead of animateTo.
		LeanTween.move(fly, mainItem ? transform.position : animateTo.position, animationTime)
			.setEase(LeanTweenType.easeInQuad);
		// The shrink ends 0.1 s before arrival and the object is destroyed 0.1 s after, while the
		// icon pulse starts 0.1 s early.
		LeanTween.scale(fly, fly.transform.localScale * 0.5f, animationTime - 0.1f)
			.setEase(LeanTweenType.linear);
		
		Destroy(Instantiate(GameplayAssets.instance.coinPlin, coinPos + V3.back, Quaternion.identity), 2);
		Destroy(fly, animationTime + 0.1f);
		Invoke("AnimateCoin", animationTime - 0.1f);
	}
	void AnimateCoin()
	{
		// Cancelling and updating stops any running pulse, so back-to-back coins restart from the
		// rest scale.
		LeanTween.cancel(coinAnim);
		LeanTween.update();
		// The pulse runs only while GM.powerUpReady is true, which PowerUpButton sets while its
		// coin count is below 100.
		if(!GM.powerUpReady) return;

		coinAnim.transform.localScale = coinOScale;
		// Grows the icon by 25% in 0.1 s, then springs back elastically over 0.5 s.
		LeanTween.scale(coinAnim, coinOScale + (coinOScale * 0.25f), 0.1f).setOnComplete(()=>
		{
			LeanTween.scale(coinAnim, coinOScale, 0.5f).setEase(LeanTweenType.easeOutElastic);
		});
	}

	void OnMainMoneyChange(int money, int oldMoney)
	{
		// WaitForSeconds runs on scaled time, so with time paused (0) or slowed for a tutorial
		// (0.001) the text is written at once.
		if(Time.timeScale < 0.5f)
		{ 
			moneyText.text = money > 0 ? money.ToString("##,#").Replace(",", ".") : "0";
		}
		else
		{ 
			StartCoroutine(DelayMainMoney(money));
		}
	}
	IEnumerator DelayMainMoney(int money)
	{
		yield return wait;
		if(money < 0)
			money = 0;
		moneyText.text = money > 0 ? money.ToString("##,#").Replace(",", ".") : "0";
	}

	/// <summary>
	/// Mirrors OnGotCoin for main money, but always flies to animateToMain and pulses the main icon
	/// with no readiness check.
	/// </summary>
	void OnGotMainMoney(Vector3 position)
	{
		position = gameCamera.WorldToScreenPoint(position);
		position.z = 15;
		position = Camera.main.ScreenToWorldPoint(position);
		GameObject fly = Instantiate(objectMain, position, Quaternion.Euler(0, 335, 270)) as GameObject;
		fly.layer = gameObject.layer;
		fly.transform.localScale *= 1.5f;
		LeanTween.move(fly, animateToMain.position, animationTime)
			.setEase(LeanTweenType.easeInQuad);
		LeanTween.scale(fly, fly.transform.localScale * 0.5f, animationTime - 0.1f)
			.setEase(LeanTweenType.linear);

		Destroy(Instantiate(GameplayAssets.instance.coinPlin, position + V3.back, Quaternion.identity), 2);
		Destroy(fly, animationTime + 0.1f);
		Invoke("AnimateMain", animationTime - 0.1f);
	}

	void AnimateMain()
	{
		LeanTween.cancel(mainAnim);
		LeanTween.update();

		mainAnim.transform.localScale = mainOScale;
		LeanTween.scale(mainAnim, mainOScale + (mainOScale * 0.25f), 0.1f).setOnComplete(()=>
		{
			LeanTween.scale(mainAnim, mainOScale, 0.5f).setEase(LeanTweenType.easeOutElastic);
		});
	}
}
