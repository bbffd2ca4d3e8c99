/*
 * Picks the material's main texture from EtcetraBlok.systemLanguage: textEN for eng, textPT for
 * por, no change otherwise. Then it removes this component.
 */
using UnityEngine;

[RequireComponent (typeof (Renderer))]
public class LanguageTexture : MonoBehaviour {

	public Texture textEN;
	public Texture textPT;
	void Awake () 
	{
		Material thisMaterial = gameObject.renderer.material;
		string language = EtcetraBlok.systemLanguage;

		if (language == "eng") {
			thisMaterial.mainTexture = textEN;
		} else if (language == "por") {
			thisMaterial.mainTexture = textPT;
		}

		Destroy (this);
	}
}
