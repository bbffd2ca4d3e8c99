using UnityEngine;

public class ButtonChangeSize : MonoBehaviour {

	public Texture zoomOut;
	void Awake(){

	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
