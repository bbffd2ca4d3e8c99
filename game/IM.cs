/*
 * Where the hub starts when the game mode scene loads again: leaving a race asks for the TV.
 */
public static class IM {

	public enum StartPoint {
		None, TV
	}

	public static StartPoint StarsIn;
}
