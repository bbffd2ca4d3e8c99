/*
 * At start, switches ArabicFixer to Hindu digits, then fixes text into this object's TextMesh.
 */
using UnityArabicSupport;
using UnityEngine;

public class SetArabic3dTextHindu : MonoBehaviour
{
	public string text;

	private void Start()
	{
		ArabicFixer.UseHinduNumbers();
		base.gameObject.GetComponent<TextMesh>().text = ArabicFixer.Fix(this.text);
	}

	private void Update()
	{
	}
}
