/*
 * Shows and hides a modal banner overlay through static Show, Hide and ShowAbout calls that act on
 * one static instance and return at once while it is null. Update fades the background material's
 * alpha toward backAlpha or zero, depending on the static show flag, and polls the close and more
 * buttons each frame.
 */
using UnityEngine;

public class ElrovoManagerTwo : MonoBehaviour {
	

	public GameObject banner;
	public GameObject bannerAbout1;
	public GameObject bannerAbout2;
	
	public GameObject background;
	
	private Collider backCollider;
	private Material backMat;
	private float backAlpha;
	
	private static bool ShowOnce = false;
	private static bool show = false;
	private float animTime;
	
	
	
	public BasicButton buttonClose;
	public BasicButton buttonMore;
	
	private bool showView;
	
	[SerializeField] private Camera cam;
	
	private static ElrovoManagerTwo inst = null;	
	
	
	private void Update(){		
		// animTime moves one unit per second and is clamped to 0..1, so a full fade takes one
		// second; at 0.5 s the alpha is half of backAlpha.
		animTime += Time.deltaTime*((show)? 1:-1);
		animTime = Mathf.Clamp(animTime, 0,1);
	
		
		Color c = backMat.color;
		c.a= Mathf.Lerp(0, backAlpha, animTime);
		
		backMat.color = c;
		
		
		if(buttonClose.click){
			Hide();
		}
		
		if(buttonMore.click){
			// More swaps the main banner for both about banners, and Hide later turns all three
			// off.
			banner.SetActive(false);
			this.bannerAbout1.SetActive(true); 
			this.bannerAbout2.SetActive(true); 
        }
	}
	
		
	
	
	public static void Show(){
		if(inst == null) return;
		
		// Show does nothing unless showView is set on the instance.
		if(!inst.showView) return;
		
		inst.banner.SetActive(true);
		inst.backCollider.enabled= true;
		show = true;
		
		inst.buttonClose.gameObject.SetActive(true);
		inst.buttonMore.gameObject.SetActive(true);
		
		
		inst.cam.enabled = true;
	}
		
	public static void Hide(){
		if(inst == null) return;
		
		inst.banner.SetActive(false);
		inst.bannerAbout1.SetActive(false);
		inst.bannerAbout2.SetActive(false);
		
		inst.backCollider.enabled= false;
		show = false;
		
		inst.buttonClose.gameObject.SetActive(false);
		inst.buttonMore.gameObject.SetActive(false);
		
		
		inst.cam.enabled = false;
	}
	
	
	
	
	public static void ShowAbout(bool background){
		if(inst == null) return;
		
        inst.bannerAbout1.SetActive(true);
        inst.bannerAbout2.SetActive(true);

        if (background){
			inst.backCollider.enabled= true;
			show = true;
			
			inst.buttonClose.gameObject.SetActive(true);
			inst.buttonMore.gameObject.SetActive(true);
		}
	}
	
	
}
