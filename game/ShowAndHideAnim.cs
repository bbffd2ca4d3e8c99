/*
 * Moves the object with iTween between its remembered local position and a hide position, and can
 * punch its scale after showing. Whichever of Show, Hide or HideImd runs first captures the
 * current local position into oPos, and every later move returns there.
 */
using UnityEngine;

public class ShowAndHideAnim : MonoBehaviour {

	public iTween.EaseType ease;
	public float delay;
	public float time = 1;

	public bool punchAtEnd;
	public Vector3 punchAmount = Vector3.one;
	public float punchTime = 0.5f;

	public iTween.EaseType hideEase;
	public float hideDelay;
	public float hideTime = 1;

	[HideInInspector] public Vector3 oPos;

	public bool setup = false;

	public Vector3 dest = Vector3.zero;
	public bool specialMovement=false;

	public void Show () {
		if (setup == false) {
			oPos=transform.localPosition;
			setup = true;
		}
		iTween.MoveTo (gameObject, iTween.Hash("position",oPos, "time",time,"delay",delay, "easetype",ease,"islocal",true));
		if (punchAtEnd == true) {
			// The punch starts 0.1 seconds before the move ends. For example, time 1 and delay 0.5
			// start it at 1.4.
			iTween.PunchScale (gameObject, iTween.Hash("amount",punchAmount, "time",punchTime,"delay",time+delay-0.1f, "islocal",true));
		}
	}

	public void Hide(){
		if (setup == false) {
			oPos=transform.localPosition;
			setup = true;
		}
		iTween.Stop (gameObject);

		Vector3 hidePos;

		// With specialMovement set, dest is an absolute local position; otherwise it is an offset
		// from oPos.
		if(specialMovement){
			hidePos=dest;
		}else{
			hidePos = oPos + dest;
		}
        iTween.MoveTo(gameObject, iTween.Hash("position", hidePos, "time", hideTime, "delay", hideDelay, "easetype", hideEase, "islocal", true));
	}

	public void HideImd(){
		if (setup == false) {
			oPos=transform.localPosition;
			setup = true;
		}
		if(!specialMovement)
		{
			transform.localPosition=oPos+dest;
		}
	}
}
