/*
 * On Awake, dresses a character model and records its body colour. For the player's model, GD's
 * per-part methods apply the choices, with isInterface passed on for the head and face; any other
 * character gets a random outfit.
 */
using UnityEngine;

public class GameCustomObvanor : MonoBehaviour {

    [SerializeField] private Transform head;
    [SerializeField] private Transform face;
    [SerializeField] private Transform feets;
    [SerializeField] private Renderer obvanorBachimo;

    [SerializeField] private bool isPlayer;
    [SerializeField] private bool isInterface;

    private Color _charColor;
    /// <summary>
    /// Set only in Awake, so other code should read it after this object has awoken.
    /// </summary>
    public Color charColor {
        get {
            return _charColor;
        }
    }

	void Awake () {
		if (isPlayer) {
		    _charColor = GD.ObvanorBody(obvanorBachimo);
			GD.ObvanorHead(head, isInterface);
			GD.ObvanorSkate(feets);
			GD.ObvanorFace(face, isInterface);
		} else {
			_charColor = GD.RandomObvanorCustom(obvanorBachimo, head, face, feets);
		}
	}
}
