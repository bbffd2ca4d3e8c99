/*
 * At start, shows the raw text and its ArabicFixer result, with default digits, one above the
 * other in the GUIText.
 */
using UnityArabicSupport;
using UnityEngine;

public class SetArabicTextExample : MonoBehaviour
{
	public string text;

	private void Start()
	{
		ArabicFixer.UseDefaultNumbers();
		base.gameObject.guiText.text = "This sentence (wrong display):\n" + this.text + "\n\nWill appear correctly as:\n" + ArabicFixer.Fix(this.text);
	}

	private void Update()
	{
	}
}
