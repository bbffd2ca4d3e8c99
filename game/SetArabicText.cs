/*
 * At start, writes the fixed text to this object's GUIText, leaving the digit mode unchanged.
 */
using UnityArabicSupport;
using UnityEngine;

public class SetArabicText : MonoBehaviour
{
	public string text;

	private void Start()
	{
		base.gameObject.guiText.text = ArabicFixer.Fix(this.text);
	}

	private void Update()
	{
	}
}
