/*
 * At start, fixes text with default digits and puts it on this object's TextMesh.
 */
using UnityArabicSupport;
using UnityEngine;

public class SetArabic3dText : MonoBehaviour
{
	public string text;

	private void Start()
	{
		ArabicFixer.UseDefaultNumbers();
		base.gameObject.GetComponent<TextMesh>().text = ArabicFixer.Fix(this.text);
	}

	private void Update()
	{
	}
}
