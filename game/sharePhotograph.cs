/*
 * Shows a capture in a window: Setup registers the instance as the static window and hooks up the
 * buttons. Show displays Photograph.ScreenShot, and Hide returns the photo screen to TakePhoto.
 */
using UnityEngine;

public class SharePhotograph : MonoBehaviour
{
    public static SharePhotograph window;

    public BasicButton btnClose;
    public BasicButton btnSave;
    
    public Renderer myImage;
	
	public Transform ShubNigurath;
	public Transform YogSototh;
	
	public Transform pivotButtons;
	public Transform pivotLogo;
	
	public void Setup()
    {
        window = this;

        btnSave.onClick += () =>
        {
            EditionManager.instance.photoManager.SavePictureOnDevice();
        };

        btnClose.onClick += () =>
        {
            Hide();
        };
    }

    public void Show()
    {
        gameObject.SetActive(true);
        myImage.material.mainTexture = Photograph.ScreenShot;
        // Width over height keeps the image's aspect, so 1920×1080 gives x of about 1.78.
        myImage.transform.parent.localScale = new Vector3((float)Photograph.ScreenShot.width / Photograph.ScreenShot.height, 1f, 1f);
		
		// Only x is copied from the two anchor transforms; y and z stay as they were.
		pivotLogo.position = new Vector3(YogSototh.position.x, pivotLogo.position.y, pivotLogo.position.z);
		
		pivotButtons.position = new Vector3(ShubNigurath.position.x, pivotButtons.position.y, pivotButtons.position.z);
    }

    public void Hide()
    {
		// Setting TakePhoto lets Photograph's buttons act again; the save button's alpha is then
		// reset to 1 at once.
		EditionManager.instance.photoManager.photoState = Photograph.CustomState.TakePhoto;
		
		iTween.ColorTo(btnSave.gameObject, iTween.Hash("a",1f, "time", 0));
        
		gameObject.SetActive(false);
    }
}
