/*
 * Turns touches over a set of colliders into button states, a click flag and callbacks. Start
 * merges the object's own collider into the list once. Update then polls the colliders every
 * frame until one is touched (or the last when none is), sets state and oldState, and raises a flag
 * that onStateChange sees on the following frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BasicButton : MonoBehaviour {

	public List<Collider> colliders;
	private Collider[] colls;
	public bool block; 
	[HideInInspector]
	public State state;
	[HideInInspector]
	public bool stateChange;
	[HideInInspector]
	public State oldState;
	private SimpleTouch oldTouch;
	public Action onClick;
	public Action<State> onStateChange;
	public bool click {get;set;}
	public bool addOwnCollider =true;

	public enum State {
		Normal,
		StartPress,
		RollOver,
		RoolOff,
		Press,
		EndPress,
		EndPressRollOver
	}

	/// <summary>
	/// The colliders are frozen into an array here, so later edits to the public list have no
	/// effect, and the list is then dropped.
	/// </summary>
	void Start() { 
		if(addOwnCollider && collider!=null) {
			colliders.Insert(0,collider);
		}
		colls = colliders.ToArray(); 
		colliders.Clear(); 
		colliders=null;
	}

	/// <summary>
	/// click is cleared at the start of each Update, so it stays true only until the next frame.
	/// </summary>
	void Update() {  
		click = false;
		if(stateChange) {
			if(onStateChange!=null) onStateChange(state);
			stateChange=false;
		}
		// While blocked, the button is forced back to Normal and ignores touches.
		if(block) {
			if(state!=State.Normal){
				stateChange=true;
				oldState = state;
				state = State.Normal;
				click =false;
			}
			return;
		}
		for(int i =0; i <colls.Length; i++){
			Collider col = colls[i];
			SimpleTouch touch = Mouse.hasCollidedFirstTouch (col);
			if(touch==null && i<colls.Length-1) continue;
			if(touch!=null) {
				switch(touch.state){ 
				case TouchPhase.Began: 
					stateChange=true;
					oldState = state;
					state = State.StartPress;
					oldTouch = touch;
					break;
				case TouchPhase.Moved:
				case TouchPhase.Stationary:
				case TouchPhase.Canceled:
					if(oldState != state) {
						oldState = state;
					}
					if(state==State.StartPress) {
						state = State.Press;
						stateChange=true;
					}else 
						if(state != State.Press) {
							state = State.RollOver;
							stateChange=true;
						}
					break;
				case TouchPhase.Ended:
					if(state == State.Press) {
						// A release counts as a click only when distPosMag is under 30.
						if(touch.distPosMag<30) {
							if (onClick!=null) onClick();
							click = true;
						}
						stateChange=true;
						oldState = state;
						state = State.EndPress;
					} else
						if(state == State.RollOver) {
							if(touch.distPosMag<30) {
								if (onClick!=null) onClick();
								click = true;
							}
							stateChange=true;
							oldState = state;
							state = State.EndPressRollOver;
							
						}
					oldTouch = null;
					break;
				}
				break;
			} else {
				// With no touch here, a finished or absent touch resets the button to Normal; a
				// still-active touch that has left turns a press into RoolOff.
				if(oldTouch==null || oldTouch.state == TouchPhase.Ended) {
					if(state!=State.Normal) { 
						stateChange=true;
						oldState = state;
						state = State.Normal;
					}
				}
				else 
					if(state==State.StartPress  || state == State.Press || state == State.RollOver) { 
						stateChange=true;
						oldState = state; 
						state = State.RoolOff; 
					}
			}
		}
	}

	void OnDisable() {
		click = false;
	}
}
