/*
 * Shows a random adversary name on the sibling TextMesh. It loads a new name at start and again
 * each time LocalizationManager raises onLoadLanguage.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class AdversaryName : MonoBehaviour {

    private TextMesh text;

    private void Start() {
        
        text = GetComponent<TextMesh>();
        LoadNewName();
        // Unsubscribed in OnDestroy, so a destroyed label is not updated later.
        LocalizationManager.onLoadLanguage += LoadNewName;
    }

    private void OnDestroy() {
        LocalizationManager.onLoadLanguage -= LoadNewName;
    }

    private void LoadNewName() {
        LocationText locationText = AdversariesNames.GetName();
        if (locationText != null) {
            text.text = locationText.text;
            // Size and font are only overridden when the entry gives a positive size and FontStore
            // returns a font.
            if (locationText.size > 0) {
                text.fontSize = locationText.size;
            }
            if (locationText.font != null) {
                Font newFont = FontStore.GetFont(locationText.font);
                if (newFont != null) {
                    text.font = newFont;
                }
            }
        }
    }
}
