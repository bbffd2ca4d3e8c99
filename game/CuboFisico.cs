/*
 * Each physics step pushes the rigidbody with force 25 toward every direction flagged in Globals.
 */
using UnityEngine;

public class CuboFisico : MonoBehaviour {

	void Start () {
	
	}
	
	void FixedUpdate () {
		// Flags add up, e.g. posEsquerda plus posCima gives (-25, 25, 0).
		if(Globals.getInstance.posDefault){
			gameObject.rigidbody.AddForce(0, -25, 0);
		}
		
		if(Globals.getInstance.posEsquerda){
			gameObject.rigidbody.AddForce(-25, 0, 0);
		}
		
		if(Globals.getInstance.posCima){
			gameObject.rigidbody.AddForce(0, 25, 0);
		}
		
		if(Globals.getInstance.posDireita){
			gameObject.rigidbody.AddForce(25, 0, 0);
		}
	}
}
