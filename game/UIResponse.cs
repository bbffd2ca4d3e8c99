/*
 * Shows one static result popup for purchase results, lack of stars and connection errors, with
 * localized text and a success or fail icon. Only a connection error keeps a retry action and
 * shows the reload button. Every other result hides itself after 2.5 seconds.
 */
using UnityEngine;

[RequireComponent(typeof(UIPopUp))]
public class UIResponse : MonoBehaviour 
{
	public enum Response
	{
		Success,
		Fail,
		NoMoney,
		NoInternet
	}

	private static UIResponse response;
	private System.Action ConnectionCallback;

	#region REFERENCES
	[SerializeField]
	private Sprite imgSuccess;
	[SerializeField]
	private Sprite imgFail;
	[SerializeField]
	private GameObject btnReload;
	[SerializeField]
	private UILabel textResponse;
	[SerializeField]
	private UI2DSprite sprtResponse;

	private UIPopUp popUp;
	#endregion

	public void Setup()
	{
		response = this;
		popUp = response.GetComponent<UIPopUp>();
	}

	public static void Show(Response badge, System.Action OnReload = null)
	{
		if(response == null)
		{
			return;
		}

		// Any other result clears a retry left by an earlier connection error, so a later reload
		// cannot rerun it.
		if(badge == Response.NoInternet)
		{
			response.ConnectionCallback = OnReload;
		}
		else
		{
			response.ConnectionCallback = null;
		}

		response.OnShow(badge);
	}

	void OnShow(Response badge)
	{
		popUp.Show();

		LocationText loc = new LocationText();

		switch(badge)
		{
			case Response.Success:
				loc = LocalizationManager.GetText("txPurchaseSuccess");
				sprtResponse.sprite2D = imgSuccess;
				break;
			case Response.Fail:
				loc = LocalizationManager.GetText("txPurchaseFail");
				sprtResponse.sprite2D = imgFail;
				break;
			case Response.NoMoney:
				loc = LocalizationManager.GetText("txNoStars");
				sprtResponse.sprite2D = imgFail;
				break;
			case Response.NoInternet:
				loc = LocalizationManager.GetText("txConnectionError");
				sprtResponse.sprite2D = imgFail;
				break;
		}

		if(loc != null)
		{
			if(!string.IsNullOrEmpty(loc.font))
			{
				Font ft = FontStore.GetFont(loc.font);

				if(ft != null)
				{
					textResponse.trueTypeFont = ft;
				}
			}

			// Arabic text gets size 20 instead of 25 and is broken with the Arabic flag set.
			textResponse.fontSize = (LocalizationManager.Language == SystemLanguage.Arabic) ? 20 : 25;
			textResponse.text = StringHelper.StringBreaker(loc.text, 0, LocalizationManager.Language == SystemLanguage.Arabic);
		}

		NGUITools.SetActive(btnReload, badge == Response.NoInternet);

		if(badge != Response.NoInternet)
		{
			popUp.Invoke("Hide", 2.5f);
		}
	}

	public void OnClickReload()
	{
		popUp.Hide();

		if(IsInvoking("Callback"))
		{
			CancelInvoke("Callback");
		}

		// The retry waits for the popup's hide time, and a pending call is cancelled first so
		// repeated clicks run it once. Callback is invoked by name, so renaming it breaks this.
		Invoke("Callback", popUp.time);
	}

	void Callback()
	{
		if(ConnectionCallback != null)
		{
			ConnectionCallback();
		}
		else
		{
			Debug.Log("There's no callback");
		}
	}
}
