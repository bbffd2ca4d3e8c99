/*
 * Gates purchases behind a small multiplication question. StoreManager's purchase buttons call
 * Show with a product id. A correct typed answer closes the popup and, once its hide time has
 * passed, passes the id to StoreManager.PurchaseProduct. A wrong answer shows the incorrect notice
 * and closes after two seconds. Setup must run before Show.
 */
using UnityEngine;

[RequireComponent(typeof(UIPopUp))]
public class UIParentalControl : MonoBehaviour
{
	public const int MaxMult = 3;
	
	private static UIParentalControl parental;

	#region REFERENCES
	[SerializeField]
	private UILabel mathOperation;
	[SerializeField]
	private UILabel userResult;
	[SerializeField]
	private UIButton btnResponse;
	[SerializeField]
	private GameObject incorrect;
	[SerializeField]
	private GameObject parentalDesc;

	private UIPopUp popUp;
	private TouchScreenKeyboard keyboard;
	#endregion

	#region VARIABLES
	private string PurchaseId;
	private int value1;
	private int value2;

	private int result;
	private bool CanTouchKeyboard;
	#endregion

	public void Setup()
	{
		parental = this;
		popUp = parental.GetComponent<UIPopUp>();
	}

	public static void Show(string purchaseId)
	{
		parental.PurchaseId = purchaseId;
		parental.OnShow();
	}

	void OnShow()
	{
		// Random.Range with ints excludes the maximum, so value1 is 1 to 3 and value2 is 1 to 9;
		// the largest question, 3x9, expects 27.
		value1 = Random.Range(1, MaxMult + 1);
		value2 = Random.Range(1, 10);

		result = value1 * value2;

		incorrect.transform.localScale = Vector3.zero;
		parentalDesc.transform.localScale = Vector3.one;

		mathOperation.text = value1.ToString() + "x" + value2.ToString();
		userResult.text = string.Empty;

		btnResponse.enabled = true;
		CanTouchKeyboard = true;
		keyboard = null;

		popUp.Show();
	}
	
	void Update ()
	{
		if(keyboard != null && keyboard.active)
		{
			userResult.text = keyboard.text;
		}
	}

	public void OnClickKeyboard()
	{
		if(!CanTouchKeyboard)
		{
			return;
		}

		keyboard = TouchScreenKeyboard.Open(
			userResult.text, 
			TouchScreenKeyboardType.NumberPad);
	}

	public void OnClickAccept()
	{
		// Blocks reopening the keyboard after an answer; OnShow re-enables it for the next
		// question.
		CanTouchKeyboard = false;

		if(userResult.text.Trim() == result.ToString())
		{
			LeanTween.delayedCall(popUp.time, AnswerSuccess).setUseEstimatedTime(true);
			popUp.Hide();
		}
		else
		{
			btnResponse.enabled = false;
			LeanTween.scale(parentalDesc, Vector3.zero, 0.25f).setUseEstimatedTime(true).setOnComplete(()=>{
				LeanTween.scale(incorrect, Vector3.one, 0.25f).setEase(LeanTweenType.easeSpring).setUseEstimatedTime(true);
			});
			popUp.Hide(2f);
		}
	}

	void AnswerSuccess()
	{
		StoreManager.PurchaseProduct(PurchaseId);
	}
}
