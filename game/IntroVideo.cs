/*
 * Plays the intro movie full screen, then loads the NewMenu scene after MaxWait seconds or at the
 * first mouse or touch release, which cancels the pending timed load.
 */
using UnityEngine;

public class IntroVideo : MonoBehaviour 
{
	[SerializeField] private float MaxWait;
	
	#region Unity Methods
	void Start () 
	{
		Handheld.PlayFullScreenMovie("CnLogoMov.mov", Color.black, FullScreenMovieControlMode.CancelOnInput ); 		
		Invoke("Logos",MaxWait);
	}

	
	void Update () 
	{
		if(Input.GetMouseButtonUp(0))
		{
			if(this.IsInvoking("Logos"))
				this.CancelInvoke("Logos");
			
			Logos ();
		}
	}
	#endregion
	
	
	void Logos ()
	{
		Application.LoadLevel("NewMenu");
	}
}
