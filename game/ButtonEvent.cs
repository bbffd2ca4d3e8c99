/*
 * Plays iTween animations in response to a BasicButton's state. On each frame where the button
 * reports a state change, every iTweenEvent in the array matching the new state is played, and
 * onNormal also serves any state not listed.
 */
using UnityEngine;
	
[RequireComponent (typeof (BasicButton))]
public class ButtonEvent : MonoBehaviour {

	private BasicButton bButton;
	public iTweenEvent[] onNormal = null;
	public iTweenEvent[] onStartPress = null;
	public iTweenEvent[] onRollOver = null;
	public iTweenEvent[] onRollOff = null;
	public iTweenEvent[] onPress = null;
	public iTweenEvent[] onEndPress = null;
	public iTweenEvent[] onEndPressRollOover = null;
	
	void Awake () {
		bButton = GetComponent<BasicButton> ();
		// A missing BasicButton removes this component, so Update never runs without one.
		if (bButton == null) {
			Destroy(this);
			return;
		}
	}
	
	void Update () {
		// Tweens fire on every frame in which stateChange is true, so they replay for as long as
		// the flag stays set.
		if(bButton.stateChange){
			switch(bButton.state){
			case BasicButton.State.Normal:
				foreach(iTweenEvent te in onNormal){
					te.Play();
				}
				break;
			case BasicButton.State.StartPress:
				foreach(iTweenEvent te in onStartPress){
					te.Play();
				}
				break;
			case BasicButton.State.RollOver:
				foreach(iTweenEvent te in onRollOver){
					te.Play();
				}
				break;
			case BasicButton.State.RoolOff:
				foreach(iTweenEvent te in onRollOff){
					te.Play();
				}
				break;
			case BasicButton.State.Press:
				foreach(iTweenEvent te in onPress){
					te.Play();
				}
				break;
			case BasicButton.State.EndPress:
				foreach(iTweenEvent te in onEndPress){
					te.Play();
				}
				break;
			case BasicButton.State.EndPressRollOver:
				foreach(iTweenEvent te in onEndPressRollOover){
					te.Play();
				}
				break;
			default:
				foreach(iTweenEvent te in onNormal){
					te.Play();
				}
				break;
			}
		}
	}
}
