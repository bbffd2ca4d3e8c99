/*
 * Fills the attached label with the text stored under id and applies that entry's font. It does
 * this again whenever the language reloads. Awake gets the label, fills it once, then subscribes
 * to the reload event, and OnDestroy unsubscribes and releases. The main entry's font is handed
 * back by Release before each new lookup, so only the current language's font stays requested. In
 * Arabic, an optional second label is filled from id plus "-02".
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class UITextLocalized : MonoBehaviour {
	
	public string id;
	
	private LocationText lt;
	
	[SerializeField]
	private UILabel secondaryText;
	
	private UILabel text;
	
	[SerializeField]
	private int ArabicLength;
	
    void Awake () {
        text = GetComponent<UILabel>();
        // Runs before subscribing so the label is filled at startup, and needs text assigned on
        // the line above.
        OnLoadLanguage();

        LocalizationManager.onLoadLanguage += OnLoadLanguage;
    }
	
	void OnDestroy(){
		LocalizationManager.onLoadLanguage -= OnLoadLanguage;
		
        Release();
	}
	
	public void OnLoadLanguage(){
        // Returns the previous entry's font to the store before lt is replaced, keeping requests
        // and releases paired.
        Release();
        lt = LocalizationManager.GetText(id);

        if (lt != null)
        {
            //set custom font
            if (!string.IsNullOrEmpty(lt.font))
            {
                Font cFont = FontStore.GetFont(lt.font);
                if (cFont != null)
                {
                    text.trueTypeFont = cFont;
                }
            }

            //text adjust
            text.text = StringHelper.StringBreaker(lt.text, 0, (LocalizationManager.Language == SystemLanguage.Arabic));

            if (LocalizationManager.Language == SystemLanguage.Arabic)
            {
                if (ArabicLength > 0)
                {
                    text.fontSize = ArabicLength;
                }

                if (secondaryText != null)
                {
                    LocationText lt01 = LocalizationManager.GetText(id + "-02");
                    if (lt01 != null)
                    {
                        //set custom font
                        if (!string.IsNullOrEmpty(lt01.font))
                        {
                            Font cFont = FontStore.GetFont(lt01.font);
                            if (cFont != null)
                            {
                                secondaryText.trueTypeFont = cFont;
                            }
                        }

                        //text adjust
                        secondaryText.text = StringHelper.StringBreaker(lt01.text, 0, (LocalizationManager.Language == SystemLanguage.Arabic));
                        NGUITools.SetActive(secondaryText.gameObject, true);
                    }
                    else
                    {
                        secondaryText.text = secondaryText.text;
                    }
		        }
		    }	
        }
        else
        {
            text.text = text.text;
        }
	}
	
	void Release(){
		if(lt != null){
			//set custom font
			if(!string.IsNullOrEmpty(lt.font)){
				FontStore.ReleaseFont(lt.font);
			}
		}
	}
}
