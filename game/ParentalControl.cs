/*
 * Shows a pop-up that asks a multiplication question before a purchase goes ahead. Setup must run
 * first: it records the panel's scale, wires the buttons and stores the instance in restriction so
 * that static Show can reopen it. A correct answer hides the panel and raises BuyAction with the
 * code given to Show. A wrong answer or the close button raises OnClosed and marks Closed, so
 * disableMe resets the buy buttons. Update copies the on-screen keyboard's text into the answer
 * field while the keyboard is active.
 */
using System;
using UnityEngine;

public class ParentalControl : MonoBehaviour
{
	static string Code=string.Empty;

	public delegate void ParentalDelegate(string code);
	static ParentalControl restriction;
	public static event ParentalDelegate BuyAction;
	public BasicButton myCloseButton;
	public BasicButton myButton;
	public BasicButton openKeyboard;
	public TextMesh userResult;
	public TextMesh mathOperation;
	public TextMesh title;
	/// <summary>
	/// True from OnEnable until OnHide.
	/// </summary>
	public static bool interactuate;
	public Transform BG;
	public Transform Aspect;
	private TouchScreenKeyboard keyboard;
	private bool Closed;
	/// <summary>
	/// Target scale for the OnEnable animation, since OnEnable shrinks Aspect to zero.
	/// </summary>
	private Vector3 scale;
	private int value1;
	private int value2;
	private int result;
	bool CanTouchKeyboard;

	public delegate void ClosedParental();
	public static event ClosedParental OnClosed;
	public int frameLimit = 60;

	public void Setup(){
		scale=Aspect.transform.localScale;
		DoInit();

		CanTouchKeyboard = true;
		keyboard = null;

		if(openKeyboard){
			openKeyboard.onClick+=()=>{
				if(!CanTouchKeyboard){
					return;
				}
				keyboard = TouchScreenKeyboard.Open(userResult.text,TouchScreenKeyboardType.NumberPad);
			};
		}

		if(myButton){
			myButton.onClick+=()=>{
				// Blocks reopening the keyboard after an answer is submitted; Show clears the
				// block.
				CanTouchKeyboard = false;
				// Trimmed text is compared with the product as a string, so for 3x7 both "21" and
				// " 21 " pass.
				if(userResult.text.Trim() == result.ToString()){
					OnHide();
					if(BuyAction!=null){
						BuyAction(Code);
					}
				}else{
					LocationText txResponseAnswer=LocalizationManager.GetText("txIncorrect");
					title.text = StringHelper.StringBreaker(txResponseAnswer.text,20,Application.systemLanguage == SystemLanguage.Arabic);
					Closed = true;
					// The incorrect message stays visible for 0.5 seconds before hiding starts.
					Invoke("OnHide",0.5f);
					if(OnClosed!=null){
						OnClosed();
					}
				}
			};
		}

		if(myCloseButton){
			myCloseButton.onClick+=()=>{
				Closed=true;
				OnHide();
				if(OnClosed!=null){
					OnClosed();
				}
			};
		}

		restriction = this;
	}

	private void DoInit(){

		LocationText txResponseAnswer=LocalizationManager.GetText("txResponseAnswer");
		if(title){
			title.text = StringHelper.StringBreaker(txResponseAnswer.text,20,Application.systemLanguage == SystemLanguage.Arabic);
		}
		// The integer Range excludes its maximum, so value1 is 1 to 3, value2 is 1 to 9 and result
		// is 1 to 27.
		value1 = UnityEngine.Random.Range(1,4);
		value2 = UnityEngine.Random.Range(1,10);
		result = value1 * value2;

		if (mathOperation) {
			mathOperation.text = value1+"x"+value2;
		}
		if (userResult) {
			userResult.text=string.Empty;
		}
	}

	void Update() {
		if (keyboard != null) {
			if (keyboard.active) {
				userResult.text = keyboard.text;
			}
		}
	}

	/// <summary>
	/// Does nothing when Setup has never run, because restriction is null.
	/// </summary>
	public static void Show(string code){
		if (restriction == null) {
			return;
		}
		restriction.CanTouchKeyboard = true;
		Code = code;
		restriction.gameObject.SetActive(true);
		restriction.DoInit();
	}
	
	void OnEnable(){
		Aspect.localScale=Vector3.zero;
		BG.renderer.material.color= new Color(0f,0f,0f,0f);
		
		iTween.ScaleTo(Aspect.gameObject,iTween.Hash("scale",scale,"time",0.5f,"easetype",iTween.EaseType.spring,"islocal",true));
		iTween.ColorTo(BG.gameObject,iTween.Hash("a",0.5f,"time",0.5f));
		iTween.ColorTo(myButton.gameObject,iTween.Hash("a",1f,"time",0.05f));

		interactuate=true;
	}
	
	void OnHide(){
		interactuate=false;
		iTween.ScaleTo(Aspect.gameObject,iTween.Hash("scale",Vector3.zero,"time",0.25f,"easetype",iTween.EaseType.spring));
		iTween.ColorTo(BG.gameObject,iTween.Hash("a",0,"time",0.25f));
		// Deactivation waits 0.25 seconds, the same length as the closing tweens.
		Invoke("disableMe",0.25f);
	}

	void disableMe(){
		// Buy buttons reset only after a wrong answer or a close. Clearing Closed keeps the next
		// correct answer from resetting them.
		if(restriction.Closed){
			BuyButton.resetAllButtons();
		}
		Closed=false;
		gameObject.SetActive(false);
	}
	
	void OnDestroy()
	{
		// Clears the static events so no handlers stay attached after this panel is destroyed.
		BuyAction = null;
		OnClosed = null;
	}
}
