using UnityEngine;

/// <summary>
/// Blends the _Level float on every listed renderer's material between 0 and 1 when the special
/// state toggles; it starts at 0 in Awake.
/// </summary>
public class PlayerSpecialMaterial : PlayerBase {
	public Renderer [] objects;

    void Awake() {
		playerMovement.special += OnSpecial;

		foreach (Renderer o in objects)
			o.material.SetFloat("_Level", 0);
    }


	/// <summary>
	/// Turning on eases up over 1 s; turning off drops linearly over 0.5 s. deactivateTime is not
	/// read.
	/// </summary>
	void OnSpecial(bool activate, float deactivateTime) {
		if (activate) {
			LeanTween.value(gameObject, (v) => {
				foreach (Renderer o in objects)
					o.material.SetFloat("_Level", v);
			}, 0, 1, 1).setEase(LeanTweenType.easeOutQuad);
		} else {
			LeanTween.value(gameObject, (v) => {
				foreach (Renderer o in objects)
					o.material.SetFloat("_Level", v);
			}, 1, 0, 0.5f);
		}
	}
}
