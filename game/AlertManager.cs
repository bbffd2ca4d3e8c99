/*
 * Shows a purchase-result pop-up through one static instance, so Setup must run before Show. Show
 * picks the text and icon, grows the panel and fades in the background over half a second, and
 * sets TelevisionManager.Lockdown. After 2.5 s, OnHide shrinks the panel over 0.25 s, then
 * disableMe clears the lock and hides the object.
 */
using UnityEngine;

public class AlertManager : MonoBehaviour 
{
	public enum Alert
	{
		Success,
		Fail,
		NoMoney
	}
	
	static AlertManager AM;
	public GameObject Center;
	public GameObject BG;
	public TextMesh alertText;
	public Sprite alertSuccess;
	public Sprite alertFail;
	public SpriteRenderer Icon;
	Vector3 scale;
	
	public void Setup()
	{
		AM = this;
		// Keeps the authored scale as the target that Show grows the panel back to from zero.
		scale = Center.transform.localScale;
	}
	
	public static void Show(Alert alert)
	{
		// Starting from zero scale and a fully transparent background makes every showing animate
		// in the same way.
		AM.Center.transform.localScale = Vector3.zero;
		AM.BG.renderer.material.color = new Color(0,0,0,0);
		
		AM.gameObject.SetActive(true);
		
		LocationText lt = new LocationText();
		switch(alert)
		{
			case Alert.Success:
				lt = LocalizationManager.GetText("txPurchaseSuccess");
				AM.Icon.sprite = AM.alertSuccess;
			break;
			case Alert.Fail:
				lt = LocalizationManager.GetText("txPurchaseFail");
				AM.Icon.sprite = AM.alertFail;
			break;
			case Alert.NoMoney:
				lt = LocalizationManager.GetText("txNoStars");
				AM.Icon.sprite = AM.alertFail;
			break;
		}
		
		if(lt != null)
		{
			//set custom font
			if( !string.IsNullOrEmpty(lt.font ) )
			{
				Font cFont = FontStore.GetFont(lt.font);
				if( cFont != null ){
					AM.alertText.font = cFont;
					AM.alertText.renderer.material = cFont.material;
				}
			}
			
			// Wrap length passed to StringBreaker: 30 for Arabic, 20 otherwise.
			int wordLength = (LocalizationManager.Language == SystemLanguage.Arabic) ? 30 : 20;
			
			//text adjust
			AM.alertText.text = StringHelper.StringBreaker( lt.text, wordLength, (LocalizationManager.Language == SystemLanguage.Arabic) );
		}
		
		iTween.ScaleTo(AM.Center, iTween.Hash("scale", AM.scale, "time", .5f, "easetype", iTween.EaseType.spring, "islocal", true));
		iTween.ColorTo(AM.BG, iTween.Hash("a", .5f, "time", .5f));
		
		TelevisionManager.Lockdown = true;
		
		AM.Invoke("OnHide", 2.5f);
	}
	
	void OnHide()
	{
		iTween.ScaleTo(Center, iTween.Hash("scale", Vector3.zero, "time", .25f, "easetype", iTween.EaseType.spring));
		iTween.ColorTo(BG, iTween.Hash("a", 0, "time", .25f));

		Invoke("disableMe",.25f);
	}

	void disableMe(){
		TelevisionManager.Lockdown = false;
		AM.gameObject.SetActive(false);
	}
}
