/*
 * Animates the help screen in and handles its buttons. Awake stores each obj's original scale in
 * sizes at the same index. animate, reached through the static startAnimation, tweens the
 * landscape, obvanor and every obj from moved positions or zero scale to their targets, and
 * enables presses again.
 */
using UnityEngine;
using System.Collections.Generic;

public class HelpManager : MonoBehaviour {
	
	public GameObject paisage;
	public GameObject obvanor;
	public List<GameObject> objs = new List<GameObject>();

	private List<Vector3> sizes = new List<Vector3>();
	
	private static HelpManager instance = null;
	private bool canPress;
	private bool pressCredits = false;

	void Awake(){
		instance = this;
		
		foreach (GameObject go in objs) {
			sizes.Add(go.transform.localScale);
		}
	}
	
	public static void startAnimation(){
		if (instance == null)
			return;

		instance.animate ();
	}
	
	void animate(){
		canPress = true;
		// The target is the current local position, read before the next line moves the landscape
		// down, so it slides back up after 1.2 seconds.
		iTween.MoveTo(paisage, iTween.Hash("position",paisage.transform.localPosition, "easetype", "easeOutExpo", "delay", 1.2f, "islocal", true));
		paisage.transform.localPosition = new Vector3(0,-13.5f,-0.1f);
		
		obvanor.transform.localScale = Vector3.zero;
		iTween.ScaleTo(obvanor, iTween.Hash("scale",new Vector3(7.495302f,7.495302f,7.495302f), "easetype", "easeOutElastic", "delay", 1.5f, "islocal", true));
		
		for (int i = 0; i < objs.Count; i++) {
			iTween.Stop(objs[i]);
			// Staggers the pops 0.2 seconds apart from 1.5 seconds, so obj 2 starts at 1.9
			// seconds.
			iTween.ScaleTo(objs[i], iTween.Hash("scale",sizes[i], "easetype", "easeOutElastic", "time", 0.5f, "delay", i * 0.2f + 1.5f));
			objs[i].transform.localScale = Vector3.zero;
		}
	}
	
	void Update () {
		if (Mouse.State == Mouse.States.endPress) {
			if(canPress && Mouse.GetTouch.endColl != null){
				switch(Mouse.GetTouch.endColl.name){
				case "ButtonBackHelp":
					canPress = false;
					ClickMenu.gotoMenu();
					break;
				case "ButtonCreditsHelp":
					canPress = false;
					pressCredits = true;
					ClickMenu.gotoCredits();
					break;
				default:
					break;
				}
			}
			if(Mouse.GetTouch.endColl != null && Mouse.GetTouch.endColl.name == "ButtonBackCredits" && pressCredits){
				pressCredits = false;
				ClickMenu.gotoHelp();
			}
		}
	}
}
