/*
 * Runs the photo screen: opening it hides the editor interface and shows the shutter and
 * take-photo button. A tap on a child of the swipe list picks the pose, which is stored through
 * CryptoPlayerPrefs under "MyPose". The take-photo button swaps in a posed model, waits out the
 * pose clip, copies the whole screen into the shared ScreenShot texture and shows it in
 * SharePhotograph's window. Setup has to run before any capture, since it creates ScreenShot, sets
 * the file path and hooks up both buttons. The button handlers and pose taps act only in
 * TakePhoto; ShowPhotoMenu sets that state and a finished capture moves on to ShowPhoto.
 */
using System.Collections;
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System;
using ZKWCryptoPlayerPrefs;

public class Photograph : MonoBehaviour
{
	/// <summary>
	/// Gates input: return, take-photo and pose taps act only in TakePhoto, a finished capture sets
	/// ShowPhoto, and SharePhotograph.Hide puts TakePhoto back.
	/// </summary>
	public enum CustomState {PhotoOptions, TakePhoto, ShowPhoto}
	[HideInInspector]
	public CustomState photoState;
	
	public ProvisionalSwipe mySwipe;
	public SharePhotograph myNewPhoto;
	
    public BasicButton btnPhoto;
    public BasicButton btnGalery;
    public BasicButton btnTakePhoto;
    public BasicButton btnReturn;
	
    public Sprite downloadPhoto;
    public Sprite savedPhoto;
    public SpriteRenderer spriteDownload;

    public GameObject opturator;
	
    public GameObject obvanor;
    public GameObject poseObvanor;
	
    public Camera interfaceCam;
	
	/// <summary>
	/// Temporary PNG location under persistentDataPath, set in Setup; SavePictureOnDevice writes
	/// the capture here and deletes it afterwards.
	/// </summary>
	public static string myFilePath = string.Empty;
	private string currentAnimation = "Pose1";
	
	public static bool interact = true;
	/// <summary>
	/// Static so SharePhotograph.Show can put the capture on its material; it holds only the most
	/// recent shot.
	/// </summary>
	public static Texture2D ScreenShot = null;
	public void Setup()
	{
		// Starts as a 1x1 texture; takeAPhoto resizes it to the screen size before every capture.
		ScreenShot = new Texture2D(1, 1, TextureFormat.ARGB32, false);
		ScreenShot.wrapMode = TextureWrapMode.Clamp;

		btnReturn.onClick += () =>
		{
			if (photoState.Equals(CustomState.TakePhoto))
            	returnToMain();
		};
        btnTakePhoto.onClick += () =>
		{
			if (photoState.Equals(CustomState.TakePhoto))
            	StartCoroutine(takeAPhoto());
		};
		
		myFilePath = Application.persistentDataPath + "/MyObvanor.png";
		
		myNewPhoto.Setup();
		
		// Turns on the marker child of the pose whose name matches the saved "MyPose" value,
		// defaulting to "Pose1"; if no child matches, oldCheckPose stays null and currentAnimation
		// keeps "Pose1".
		ShowMyPose();
		
		photoState = CustomState.PhotoOptions;
	}

	private void OnEnable()
	{
		// Runs on every activation, so reopening the screen after returnToMain enters TakePhoto
		// again.
		ShowPhotoMenu();
	}

	private GameObject oldCheckPose = null;
	private void ShowMyPose()
	{
		foreach (Transform t in mySwipe.transform)
		{
			if (t.name.Equals(CryptoPlayerPrefs.GetString("MyPose", "Pose1")))
			{
				oldCheckPose = t.GetChild(0).gameObject;
				oldCheckPose.SetActive(true);
				currentAnimation = t.name;
				break;
			}
		}
	}

	private void Update()
	{
		// Acts on a button release only when Mouse.GetTouch.distPosMag is under 30, then looks for
		// the pose child the pointer hit first.
		if (photoState.Equals(CustomState.TakePhoto) && Input.GetMouseButtonUp(0) && Mouse.GetTouch.distPosMag < 30)
		{
			foreach (Transform t in mySwipe.transform)
			{
				if (Mouse.hasCollidedFirst(t.collider))
				{
					// Tapping the pose already selected leaves the method at once, so nothing is
					// saved and no punch plays.
					if (currentAnimation.Equals(t.name)) return;
					currentAnimation = t.name;
					
					CryptoPlayerPrefs.SetString("MyPose", currentAnimation);
					
					// The previous marker is hidden before the new one is shown, so one marker
					// stays visible.
					oldCheckPose.SetActive(false);
					
					oldCheckPose = t.GetChild(0).gameObject;
					oldCheckPose.SetActive(true);
					// Punches the new marker by 0.25 in local x and y over 0.25 seconds.
					iTween.PunchScale(oldCheckPose, iTween.Hash("x", 0.25f, "y", 0.25f, "islocal", true, "time", 0.25f));
					
					break;
				}
			}
		}
	}

    private void ShowPhotoMenu()
    {
        photoState = CustomState.TakePhoto;
		
		EditionManager.instance.buttons.SetActive(false);
		
		EditionManager.instance.manager.SetActive(false);
		EditionManager.instance.guis.SetActive(false);
		
        obvanor.animation.CrossFadeQueued("Standard");
        obvanor.transform.position = EditionManager.instance.obvanorPos;
        
        opturator.SetActive(true);
        
        btnTakePhoto.gameObject.SetActive(true);
    }

    private void returnToMain()
    {
        photoState = CustomState.PhotoOptions;
        btnTakePhoto.gameObject.SetActive(false);

        opturator.SetActive(false);
        
		EditionManager.instance.buttons.SetActive(true);
		
		EditionManager.instance.manager.SetActive(true);
		EditionManager.instance.guis.SetActive(true);
		EditionManager.instance.moneyInfo.SetActive(true);
		EditionManager.instance.state = EditionManager.GameState.Playing;

        gameObject.SetActive(false);
    }

    public IEnumerator takeAPhoto()
    {
		// Both buttons stay blocked for the whole coroutine, so no second capture or return can
		// start mid-capture; they unblock at the end.
		btnReturn.block = true;
		btnTakePhoto.block = true;
		
        // With interfaceCam off, its output is left out of the frame that ReadPixels copies.
        interfaceCam.enabled = false;
        obvanor.SetActive(false);

        poseObvanor.SetActive(true);
        poseObvanor.animation.Play(currentAnimation);
		
		// Runs only when waist2 has a child. That child is tweened to a fixed local position and
		// rotation per pose over the clip length, and a pose name outside Pose1 to Pose7 leaves
		// both targets at Vector3.one.
		if (EditionManager.instance.customizeObvanor.waist2.childCount > 0)
		{
			Transform dress = EditionManager.instance.customizeObvanor.waist2.GetChild(0);
			
			Vector3 thatPosition = Vector3.one;
			Vector3 thatRotation = Vector3.one;
			
			switch (currentAnimation)
			{
			case "Pose1":
				thatPosition = new Vector3(0.00007528941f, -0.9546985f, -0.0002348554f);
				thatRotation = new Vector3(350.777f, 3.408134f, 27.31595f);
				break;
			case "Pose2":
				thatPosition = new Vector3(0.02708525f, -0.9516316f, -0.002703976f);
				thatRotation = new Vector3(0.000012086123f, 5.688442f, -0.000036798207f);
				break;
			case "Pose3":
				thatPosition = new Vector3(0.001807507f, -1.31768f, 0.01812021f);
				thatRotation = new Vector3(349.39f, 5.688479f, -0.00003718797f);
				break;
			case "Pose4":
				thatPosition = new Vector3(0.002261349f, -1.357712f, 0.02267660f);
				thatRotation = new Vector3(341.29f, 5.688463f, -0.00003661974f);
				break;
			case "Pose5":
				thatPosition = new Vector3(-0.1236287f, -1.204728f, -0.1476108f);
				thatRotation = new Vector3(345.97f, 6.410056f, 36.45035f);
				break;
			case "Pose6":
				thatPosition = new Vector3(-0.1058414f, -0.8707348f, -0.09755009f);
				thatRotation = new Vector3(356.8291f, 17.88656f, 340.6685f);
				break;
			case "Pose7":
				thatPosition = new Vector3(-0.3547978f, -1.368518f, 0.00461841f);
				thatRotation = new Vector3(343.4201f, 17.88668f, 347.1f);
				break;
			}
			
			iTween.MoveTo(dress.gameObject, iTween.Hash("position", thatPosition, "islocal", true, "time", obvanor.animation[currentAnimation].length));
			iTween.RotateTo(dress.gameObject, iTween.Hash("rotation", thatRotation, "islocal", true, "time", obvanor.animation[currentAnimation].length));
		}
		
		Transform headPivot = EditionManager.instance.customizeObvanor.headPivot2;
		
		if (headPivot.childCount > 0)
		{
			// Sets a fixed local offset for the first head child according to its tag; any other
			// tag leaves the head where it is.
			string headTag = headPivot.GetChild(0).tag;
			Transform headActual = EditionManager.instance.customizeObvanor.headPivot2.GetChild(0);
			switch (headTag)
			{
				case "Galvan":
					headActual.localPosition = new Vector3( -0.00000004333342f, 0.000005144190f, 0.08712088f);
					break;
				case "Bugs":
					headActual.localPosition = new Vector3( -0.00000005170631f, 0.04720051f, 0.1302599f );
					break;
				case "Margarita":
					headActual.localPosition = new Vector3(0.0000007290296f, 0.000006897504f, 0.07059972f);
					break;
				case "PapaNoel":
					headActual.localPosition = new Vector3(0.0000005872780f, 0.000005510247f, 0.07075388f);
					break;
			}
		}
		
        // The wait equals the clip length on obvanor, so with a 2-second clip the screen is read 2
        // seconds after the pose starts.
        yield return new WaitForSeconds(obvanor.animation[currentAnimation].length);

        // ReadPixels copies what has been rendered, so waiting for the end of the frame lets the
        // posed model be fully drawn first.
        yield return new WaitForEndOfFrame();

        // Resizing on each capture keeps the texture matching the current screen size; Apply
        // uploads the read pixels so the texture can be shown.
        ScreenShot.Resize(Screen.width, Screen.height, TextureFormat.ARGB32, false);
        ScreenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        ScreenShot.Apply();

        poseObvanor.SetActive(false);
        obvanor.SetActive(true);

        obvanor.animation.Play("Standard");

        interfaceCam.enabled = true;

        photoState = CustomState.ShowPhoto;

		// Re-enables the download button and resets its sprite, undoing the saved look left by an
		// earlier save.
		spriteDownload.collider.enabled = true;
		spriteDownload.sprite = downloadPhoto;

        SharePhotograph.window.Show();

		btnReturn.block = false;
		btnTakePhoto.block = false;
    }

    public void SavePictureOnDevice()
    {
        // Writes the capture to myFilePath as PNG first. It then counts n up from 1 while
        // File.Exists reports the built path, and passes myFilePath and "MyObvanor" + n + ".png"
        // to saveImageToGallery.
        savePicture();

        int n = 1;
        while (File.Exists(myFilePath + "/MyObvanor" + n + ".png"))
            n++;
        
		bool saved = (EtceteraAndroid.saveImageToGallery(myFilePath, "MyObvanor"+n+".png"));
        if (!saved)
        {
			// On failure it shows the localized "txCameraMessage" text with duration 2000, or the
			// English fallback when no text is found.
			LocationText lt = LocalizationManager.GetText("txCameraMessage");

			EtcetraBlok.showToastNotification(((lt != null) ? lt.text : "Can't save this photograph"), 2000);
			
		}
        else
        {
            // On success the icon shows the saved sprite and its collider is turned off, so it
            // can't be tapped again until the next capture turns it back on.
            spriteDownload.sprite = savedPhoto;
            spriteDownload.collider.enabled = false;
        }

        // The temporary file is removed whether or not the gallery save succeeded.
        deletePicture();
    }

    private void savePicture()
    {
        File.WriteAllBytes(myFilePath, ScreenShot.EncodeToPNG());
    }

    private void deletePicture()
    {
        if (File.Exists(myFilePath))
        {
            File.Delete(myFilePath);
        }
    }
}
