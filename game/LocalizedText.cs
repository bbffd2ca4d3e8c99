/*
 * The TextMesh twin of UITextLocalized: fills the attached text mesh with the text stored under id,
 * wrapped at maxCharacters (0 leaves it whole), with that entry's font and size, and again whenever
 * the language reloads. It fills in Start, so a maxCharacters set by a caller's setup applies. The
 * entry's font is handed back to the store before each new lookup and on destroy.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class LocalizedText : MonoBehaviour {

	public string id;
	public int maxCharacters;

	private LocationText lt;
	private TextMesh text;

	void Start () {
		text = GetComponent<TextMesh>();
		OnLoadLanguage();

		LocalizationManager.onLoadLanguage += OnLoadLanguage;
	}

	void OnDestroy(){
		LocalizationManager.onLoadLanguage -= OnLoadLanguage;

		Release();
	}

	public void OnLoadLanguage(){
		Release();
		lt = LocalizationManager.GetText(id);

		if(lt != null){
			//set custom font
			if(!string.IsNullOrEmpty(lt.font)){
				Font cFont = FontStore.GetFont(lt.font);
				if(cFont != null){
					text.font = cFont;
					text.renderer.material = cFont.material;
				}
			}
			if(lt.size > 0){
				text.fontSize = lt.size;
			}

			//text adjust
			text.text = StringHelper.StringBreaker(lt.text, maxCharacters, (LocalizationManager.Language == SystemLanguage.Arabic));
		}
	}

	void Release(){
		if(lt != null && !string.IsNullOrEmpty(lt.font)){
			FontStore.ReleaseFont(lt.font);
		}
	}
}
