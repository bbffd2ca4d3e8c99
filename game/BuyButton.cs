/*
 * Shows a purchase button as available (green texture, original label colour) or as owned or
 * locked (gray texture, white label), using CryptoPlayerPrefs values under the key in bought.
 * Awake sets the look once. The static lockAllButtons and resetAllButtons set flags shared by
 * every instance, and each instance's Update then applies them and also switches its collider so
 * gray buttons stop taking clicks. A button whose key is "AllGame" counts as owned when every
 * listed pack key is above zero.
 */
using UnityEngine;
using Zack.ZKWCore.Cryptographer;

public class BuyButton : MonoBehaviour {

	public Texture2D greenButton;

	public Texture2D grayButton;

	/// <summary>
	/// Shared by every BuyButton; while true, Update grays and disables each instance whatever it
	/// was bought for.
	/// </summary>
	private static bool isLokedTemp;

	private Color initialColor;

	public string bought = string.Empty;

	void Awake()
	{
		if(this.transform.childCount > 0)
		{
			TextMesh myChildren = this.transform.GetChild(0).GetComponent<TextMesh>();
			// The label is the first child's TextMesh, and its starting colour is kept so it can
			// be restored when the button turns green again.
			initialColor = myChildren.color;
		}

		// With an empty bought key, Awake leaves texture and label as they are.
		if(!string.IsNullOrEmpty(bought))
		{
			if(CryptoPlayerPrefs.GetInt(bought) > 0)
			{
				this.gameObject.renderer.material.mainTexture = grayButton;
				
				if(this.transform.childCount > 0)
				{
					TextMesh myChildren = this.transform.GetChild(0).GetComponent<TextMesh>();
					myChildren.color = Color.white;
				}

			}
			else{

				// The "AllGame" button returns early here: it is grayed and its collider disabled
				// only when all six keys are above zero, and otherwise it keeps its current
				// texture instead of being set green.
				if(bought == "AllGame")
				{
					if( CryptoPlayerPrefs.GetInt("PckBen10",0) > 0 && 
					   CryptoPlayerPrefs.GetInt("PckAdventureTime",0) > 0 &&
					   CryptoPlayerPrefs.GetInt("PckMix",0) > 0 &&
					   CryptoPlayerPrefs.GetInt("PckRegularShow",0) > 0 &&
					   CryptoPlayerPrefs.GetInt("PckWorldOfGumball",0) > 0 &&
					   CryptoPlayerPrefs.GetInt("DoubleCoin",0) > 0)
					{
						this.gameObject.renderer.material.mainTexture = grayButton;
						
						if(this.transform.childCount > 0)
						{
							TextMesh myChildren = this.transform.GetChild(0).GetComponent<TextMesh>();
							myChildren.color = Color.white;
						}
						
						this.gameObject.collider.enabled = false; 
					}

					return;
				}

				this.gameObject.renderer.material.mainTexture = greenButton;			
				
				if(this.transform.childCount > 0)
				{
					TextMesh myChildren = this.transform.GetChild(0).GetComponent<TextMesh>();
					myChildren.color = initialColor;
				}
			}
		}

	}

	/// <summary>
	/// Nothing in this class sets it back to false, so once either static method runs, every
	/// instance re-applies its look each frame.
	/// </summary>
	static bool changeState = false;

	void Update () {

		if(changeState == false)
			return;

		if(changeState)
		{
			// The lock is checked before ownership, so a locked button is grayed even if its key
			// is unset.
			if(isLokedTemp)
			{
				this.gameObject.renderer.material.mainTexture = grayButton;

				
				if(this.transform.childCount > 0)
				{
					TextMesh myChildren = this.transform.GetChild(0).GetComponent<TextMesh>();
					myChildren.color = Color.white;
				}
				
				this.gameObject.collider.enabled = false; 

			}else if(CryptoPlayerPrefs.GetInt(bought) > 0){

				this.gameObject.renderer.material.mainTexture = grayButton;
				
				if(this.transform.childCount > 0)
				{
					TextMesh myChildren = this.transform.GetChild(0).GetComponent<TextMesh>();
					myChildren.color = Color.white;
				}
				
				this.gameObject.collider.enabled = false; 
			}else{
				
				// This check tests five pack keys, without the DoubleCoin key that Awake also
				// requires.
				if(bought == "AllGame" &&
				   CryptoPlayerPrefs.GetInt("PckBen10",0) > 0 && 
				   CryptoPlayerPrefs.GetInt("PckAdventureTime",0) > 0 &&
				   CryptoPlayerPrefs.GetInt("PckMix",0) > 0 &&
				   CryptoPlayerPrefs.GetInt("PckRegularShow",0) > 0 &&
				   CryptoPlayerPrefs.GetInt("PckWorldOfGumball",0) > 0)
				{
					this.gameObject.renderer.material.mainTexture = grayButton;
					
					if(this.transform.childCount > 0)
					{
						TextMesh myChildren = this.transform.GetChild(0).GetComponent<TextMesh>();
						myChildren.color = Color.white;
					}
					
					this.gameObject.collider.enabled = false;
					
					return;
					
				}
					
				this.gameObject.renderer.material.mainTexture = greenButton;			
				
				if(this.transform.childCount > 0)
				{
					TextMesh myChildren = this.transform.GetChild(0).GetComponent<TextMesh>();
					myChildren.color = initialColor;
				}
				
				// Re-enabling the collider is what lets resetAllButtons make an unbought button
				// clickable again after a lock.
				this.gameObject.collider.enabled = true;
			}
		}
	}

	public static void lockAllButtons()
	{
		isLokedTemp = true;
		changeState = true;
	}


	public static void resetAllButtons()
	{
		isLokedTemp = false;
		changeState = true;
	}
}
