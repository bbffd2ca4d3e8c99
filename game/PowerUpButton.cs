/*
 * Charges a power-up button with collected coins. Each gotCoin adds one and OnChangeCoins redraws
 * the shader's _Level fill, blocking the button until 100 coins. Clicking fires the power-up
 * chosen by the enum and resets coins to 0. The button starts full, since coins begins at 100.
 */
using UnityEngine;

public class PowerUpButton : MonoBehaviour 
{
	const int cointarget = 100;

	[SerializeField]
	PowerUps powerup;

	[SerializeField]
	BasicButton button;

	[SerializeField]
	GameObject effectParent;

	[SerializeField]
	GameObject effect01, effect02;

	int startCoins = cointarget;

	bool reactivating = false;

	int totalTurbos = 0;

	int coins;

	void Start () 
	{
		switch (powerup) 
		{
		case PowerUps.Gold:
			button.onClick += GM.instance.mainPlayer.powerUps.Gold;
			break;
		case PowerUps.Wave:
			button.onClick += GM.instance.mainPlayer.powerUps.Wave;
			break;
		case PowerUps.Turbo:
			button.onClick += () => 
			{ 
				GM.instance.mainPlayer.powerUps.Turbo();
				// Turbo uses are counted, and progress is reported on exactly the tenth.
				totalTurbos++;
				if(totalTurbos == 10)
				{
					Social.ReportProgress("<ACHIEVEMENT_ID>", 100, (bool success) => 
					{	

					});
				}
				coins = 0;
				OnChangeCoins();
			};
			break;
		}
		if(powerup != PowerUps.Turbo)
		{
			button.onClick += () => { coins = 0; OnChangeCoins(); };
		}

		button.renderer.material.SetFloat("_Level", 0);
		effectParent.transform.localScale = Vector3.zero;
	
		PlayerProperties properties = GM.instance.mainPlayer.properties;

		properties.gotCoin += (Vector3 coinPos, bool mainItem) =>
		{ 
			coins++;
			OnChangeCoins();
		};

		LeanTween.alpha(effect01, 0.2f, 0.5f).setLoopPingPong().setDelay(0.5f);
		LeanTween.alpha(effect02, 0.2f, 0.5f).setLoopPingPong();

		coins = startCoins;
		OnChangeCoins();
	}

	void OnChangeCoins()
	{
		// Fill fraction capped at 1: 37 coins give 0.37 and a blocked button, 100 or more give 1
		// and an active one.
		float level = coins / (float)cointarget;
		if(level > 1)
			level = 1;
		button.renderer.material.SetFloat("_Level", level);
		// Also published as GM.powerUpReady, which MoneyCounter reads to decide whether to pulse
		// its coin icon.
		GM.powerUpReady = button.block = coins < cointarget;



		LeanTween.cancel(effectParent);
		LeanTween.update();
		if(button.block)
		{
			effectParent.transform.localScale = V3.zero;
		}
		else
		{
			LeanTween.scale(effectParent, V3.one, 0.5f).setEase(LeanTweenType.easeSpring);
		}
	}

	void LateUpdate()
	{
		effect01.transform.Rotate(0, 0, Time.deltaTime * 30);
		effect02.transform.Rotate(0, 0, -Time.deltaTime * 30);
	}
}
