/*
 * Scrolls a row or column of child items by dragging. A press that hits SwipeCol starts the drag,
 * each held frame moves the object by touch 0's delta, and the position is clamped between its
 * start and LimitVal. Start can also lay the children out in a line.
 */
using UnityEngine;

public class BasicSwipe : MonoBehaviour {

	public Collider SwipeCol;
	public float LimitVal; 
	public float DivisorySpace = 0.75f; 
	public float deltaPosition = 0.01f; 
	private float StartVal;
	public float Direction;
	public bool Horizontal;
	private bool ImpactMe;  
	public bool organizerItems = true;

	/// <summary>
	/// Direction becomes exactly 1 or -1, and 0 counts as -1.
	/// </summary>
	void Start(){
		if(Direction>0){
			Direction =1;
		}else{
			Direction=-1;
		}
		// The start position along the scroll axis is one of the clamp bounds.
		if(Horizontal){
			StartVal = transform.position.x;
		}else{
			StartVal = transform.position.y;
		}
		if(transform.childCount>0 && organizerItems){
			PosisionateItems();
		}
	}

	private void PosisionateItems(){
		for(int i =0; i < transform.childCount; i++){
			Transform child = transform.GetChild(i);
			if(Horizontal){
				// Child i moves by i times its scale plus DivisorySpace, so scale 1, space 0.75
				// and i 2 give 3.5.
				child.localPosition+= new Vector3((child.localScale.x+DivisorySpace)*Direction*i,0,0);
			}else{
				child.localPosition+= new Vector3(0,(child.localScale.y+DivisorySpace)*Direction*i,0);
			}
		}
	}

	// Update is called once per frame
	void Update () {

		// Escape, which is also the Android back key, quits the app.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}

		if(Input.GetMouseButtonDown(0) && RaycastImpact(SwipeCol)){
			ImpactMe = true;
		}
		// Once started, the drag continues while the button is held, even if the pointer leaves
		// SwipeCol.
		if(Input.GetMouseButton(0) && ImpactMe){
			if(Horizontal){
				HorizontalMovement();
			}else{
				VerticalMovement();
			}
		}
		if(Input.GetMouseButtonUp(0)){
			ImpactMe = false;
		}
	}

	private void HorizontalMovement(){
		float delta = ((Input.GetTouch(0).deltaPosition.x)*deltaPosition);
		transform.position+=new Vector3(delta,0,0);
		float posX;
		// A negative LimitVal is the lower bound, so StartVal 0 and LimitVal -5 allow -5 to 0.
		if(LimitVal<0){
			posX = Mathf.Clamp(transform.position.x, LimitVal,StartVal);
		}else{
			posX = Mathf.Clamp(transform.position.x, StartVal,LimitVal);
		}
		transform.position = new Vector3(posX,transform.position.y,transform.position.z);		

	}

	private void VerticalMovement(){
		float delta;
		// With a Camera component on this object, the vertical drag is inverted.
		if(camera){
			delta = -((Input.GetTouch(0).deltaPosition.y)*deltaPosition);
		}else{
			delta = ((Input.GetTouch(0).deltaPosition.y)*deltaPosition);
		}
		transform.position+=new Vector3(0,delta,0);
		float posY;
		if(LimitVal<0){
			posY = Mathf.Clamp(transform.position.y, LimitVal,StartVal);
		}else{
			posY = Mathf.Clamp(transform.position.y, StartVal,LimitVal);
		}
		transform.position = new Vector3(transform.position.x,posY,transform.position.z);		
		
	}


	private bool RaycastImpact(Collider Obj){
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if(Obj.Raycast(ray,out hit, Camera.main.farClipPlane)){
			return true;
		}
		return false;
	}
}
