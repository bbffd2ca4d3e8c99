/*
 * Sets up the store, the parental-control gate and the response popup on Awake, then opens the
 * store each time its button is clicked.
 */
using UnityEngine;
using ZKWCryptoPlayerPrefs;


public class TestStore : MonoBehaviour{

	
	[SerializeField] private BasicButton button;
	
	[SerializeField] private InGameStoreManager store;
	[SerializeField] private UIParentalControl parental;
	[SerializeField] private UIResponse response;
	
	private void Awake(){
		store.Setup();
		parental.Setup();
		response.Setup();
		button.onClick += () => {			
			InGameStoreManager.Show();

		};	
		
	}
	

}
