/*
 * Moves the menu camera between screens laid side by side along x (0 main menu, 20 help, 40
 * credits) behind FadeIn and FadeOut transitions. The static navigation methods act through the
 * instance set in Awake and do nothing before one exists. Each calls Stop, Reset and Start on
 * FadeIn. A coroutine then waits 0.9 seconds, restarts FadeOut and places the camera. A song is
 * picked through GameSong.
 */
using UnityEngine;
using System.Collections;

public class ClickMenu : MonoBehaviour {

	private static ClickMenu instance = null;
	public GameObject GoHelp;
	public Color cor1;
	public Color cor2;
	public Color cor3;
	public CMTransition FadeIn;
	public CMTransition FadeOut;

	void Awake() {
		instance = this;
	}

	// Use this for initialization
	void Start() {
				mainMenuAnim ();
	}

	void Update() {
		if (Mouse.State == Mouse.States.endPress && Mouse.GetTouch.endColl == GoHelp.collider)
			gotoHelp();
	}

	IEnumerator fade(string level)
	{
		yield return new WaitForSeconds(0.95f);
		Application.LoadLevel(level);
	}
	
	/// <summary>
	/// Intro sequence: the camera starts at x -20 with FadeOut. FadeIn follows after 2 seconds, the
	/// main menu after 1 more second, and ElrovoManager.Show 6 seconds after that.
	/// </summary>
	IEnumerator initialAnim()
	{
		Camera.main.transform.position = new Vector3(-20,1,-10);
		FadeOut.StopTransition();
		FadeOut.ResetTransition();
		FadeOut.StartTransition();
		yield return new WaitForSeconds(2);
		FadeIn.StopTransition();
		FadeIn.ResetTransition();
		FadeIn.StartTransition();
		yield return new WaitForSeconds(1);
		mainMenuAnim ();
		yield return new WaitForSeconds(6);
		ElrovoManager.Show();
	}

	void mainMenuAnim()
	{
		FadeOut.StopTransition ();
		FadeOut.ResetTransition ();
		FadeOut.StartTransition ();
		Camera.main.transform.position = new Vector3(0,1,-10);
	}

	IEnumerator doFadeOut(float time, Vector3 pos)
	{
		yield return new WaitForSeconds(time);
		FadeOut.StopTransition ();
		FadeOut.ResetTransition ();
		FadeOut.StartTransition ();
		// The camera moves 0.1 seconds after FadeOut restarts, not at the same moment.
		yield return new WaitForSeconds(0.1f);
		Camera.main.transform.position = pos;
	}

	public static void gotoMenu()
	{
		if (instance == null)
			return;

		instance.FadeIn.StopTransition ();
		instance.FadeIn.ResetTransition ();
		instance.FadeIn.StartTransition ();

		instance.StartCoroutine (instance.gotoMenuTime ());
		GameSong.PlaySound(0);
	}

	IEnumerator gotoMenuTime()
	{
		yield return new WaitForSeconds(0.9f);
		ElrovoManager.Hide ();
		mainMenuAnim ();
	}

	public static void gotoHelp()
	{
		if (instance == null)
			return;

		instance.FadeIn.StopTransition ();
		instance.FadeIn.ResetTransition ();
		instance.FadeIn.StartTransition ();
		HelpManager.startAnimation ();

		instance.StartCoroutine (instance.doFadeOut (0.9f, new Vector3 (20, 1, -10)));
		GameSong.PlaySound(0);
	}

	public static void gotoCredits(){
		if (instance == null)
			return;

		instance.FadeIn.StopTransition ();
		instance.FadeIn.ResetTransition ();
		instance.FadeIn.StartTransition ();
		Credits.startCredits ();

		instance.StartCoroutine (instance.doFadeOut (0.9f, new Vector3 (40,1,-10)));
		// Credits also get ElrovoManager.ShowAbout(false) one second later, and song 1 instead of
		// 0.
		instance.StartCoroutine (instance.ShowAboutBanner());
		GameSong.PlaySound(1);
	}

	IEnumerator ShowAboutBanner(){
		yield return new WaitForSeconds(1);
		ElrovoManager.ShowAbout(false);
	}
}
