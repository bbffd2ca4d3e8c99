/*
 * The race power-ups: Gold draws the coins near, Wave knocks the others down, Turbo rushes ahead.
 */
public enum PowerUps {
	Gold, Wave, Turbo
}
