/*
 * Hides the UIPopUp attached to this same object when ClosePop is called.
 */
using UnityEngine;

public class PopupStore : MonoBehaviour {
    public void ClosePop() {
        this.gameObject.GetComponent<UIPopUp>().Hide();
    }
}
