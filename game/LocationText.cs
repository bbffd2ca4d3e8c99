/*
 * One localized entry: its text, the name of the font to show it with (for FontStore; null keeps
 * the component's own) and a font size (0 keeps the component's own).
 */
public class LocationText {

	public string text;
	public string font;
	public int size;
}
