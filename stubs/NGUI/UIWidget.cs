// Stand-in for NGUI (the UI library): UIWidget, the base of labels and sprites, and its two kinds the
// game uses, UILabel and UI2DSprite. They keep what the game sets; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	// Anchors come from the scene and are not modelled, so the widget keeps its place.
	public void ResetAndUpdateAnchors() { }
}

public class UILabel : UIWidget
{
	public string text = "";
	public Font trueTypeFont;
	public int fontSize = 16;
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
}
