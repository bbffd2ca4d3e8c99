/*
 * Lets the player pick a colour by pressing one of this object's child swatches, and fades the
 * model and its poses copy toward that colour each frame.
 */
using UnityEngine;

public class LivingColours : MonoBehaviour
{
    public GameObject obvanor;

    public GameObject obvanorPoses;

    private Material obvanorMat;

    private Material posesMat;

    private Collider pressedCollider;

    private Color neoColor;

    private void OnEnable()
    {
        // Starts from the model's current colour, so enabling the picker causes no sudden colour
        // change.
        neoColor = obvanor.renderer.material.color;
        obvanorMat = obvanor.renderer.materials[0];
        posesMat = obvanorPoses.renderer.materials[0];
    }

    private void Update()
    {
        if (Input.GetMouseButton(0))
        {
            foreach (Transform item in base.transform)
            {
                if (Mouse.hasCollidedFirst(item.collider))
                {
                    neoColor = item.renderer.material.color;
                    // The sound plays only when the swatch differs from the last one recorded, and
                    // that record is never cleared.
                    if (item.collider != pressedCollider)
                    {
                        PlaySound.Play("ButtonGeneric");
                        pressedCollider = item.collider;
                    }
                    iTween.PunchScale(item.gameObject, iTween.Hash("x", 0.5f, "y", 0.5f));
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            SaveColor();
        }
        // Each frame closes 25% of the remaining gap, so after 4 frames about 0.75^4 ≈ 32% of the
        // gap is left.
        obvanorMat.color = Color.Lerp(obvanorMat.color, neoColor, 0.25f);
        posesMat.color = Color.Lerp(posesMat.color, neoColor, 0.25f);
    }

    /// <summary>
    /// Saves r, g and b under the keys that CustomObvanor.LoadPreviousCustom reads; alpha is not
    /// saved.
    /// </summary>
    public void SaveColor()
    {
        CryptoPlayerPrefs.SetFloat("r", neoColor.r);
        CryptoPlayerPrefs.SetFloat("g", neoColor.g);
        CryptoPlayerPrefs.SetFloat("b", neoColor.b);
        GD.ObvanorColor = neoColor;
    }
}
