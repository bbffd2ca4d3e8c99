/*
 * Gives horizontal drag scrolling like the swipe list, plus a release velocity. PosisionateItems
 * must be called first, since it records StartVal and lays out the children. Update moves the list
 * while dragging and stores touch 0's last scaled delta as fingerForce on release.
 */
using UnityEngine;

public class ProvisionalSwipe : MonoBehaviour {

	public Collider swipeCol;
	public float DivisorySpace;
	public float LimitVal;
	public float deltaPosition;
	private float StartVal;   
	private bool ImpactMe;
	private float fingerForce;

	public void PosisionateItems(){
		StartVal = transform.position.x;
		for(int i =0; i < transform.childCount; i++){
			Transform child = transform.GetChild(i);
			child.localPosition+= new Vector3((child.localScale.x+DivisorySpace)*i,0,0);
		}
	}

	void Update () {
		if(Input.GetMouseButtonDown(0) && Mouse.hasCollided(swipeCol)){
			ImpactMe = true;
		}
		if(Input.GetMouseButton(0) && ImpactMe){
			Movement();
		}
		if(Input.GetMouseButtonUp(0)){
			if(ImpactMe){
				fingerForce = (Input.GetTouch(0).deltaPosition.x)*deltaPosition;
			}
			ImpactMe = false;
		}
	}

	/// <summary>
	/// Each call moves fingerForce 0.001 toward zero, for example from 0.0035 to 0.0025, then moves
	/// and clamps the list; it stops at zero force or exactly at LimitVal.
	/// </summary>
	private void SlideForce(){
		if(fingerForce!=0 && !transform.position.x.Equals(LimitVal)){
		}else{
			return;
		}
		if(fingerForce>0){
			if(fingerForce<=0.001f){
				fingerForce =0;
			}else{
				fingerForce-=0.001f;
			}
		}else if(fingerForce<0){
			if(fingerForce>=-0.001){
				fingerForce = 0;
			}else{
				fingerForce +=0.001f;
			}
		}
		transform.position+=new Vector3(fingerForce,0,0);
		// This clamp always uses StartVal as the lower bound, whatever the sign of LimitVal.
		float posX = Mathf.Clamp(transform.position.x, StartVal,LimitVal);
		transform.position = new Vector3(posX,transform.position.y,transform.position.z);
		
		
	}

	private void Movement(){
		float delta = ((Input.GetTouch(0).deltaPosition.x)*deltaPosition);
		transform.position+=new Vector3(delta,0,0);
		float posX;
		if(LimitVal<0){
			posX = Mathf.Clamp(transform.position.x, LimitVal,StartVal);
		}else{
			posX = Mathf.Clamp(transform.position.x, StartVal,LimitVal);
		}
		transform.position = new Vector3(posX,transform.position.y,transform.position.z);		
		
	}
}
