/*
 * Values shared across the game: the last match's winner, kept in a static field that outlives
 * scene loads, and Unity's mouse button indices.
 */
namespace GameSettings
{
	public class GameSettings
	{
		public enum Winner { P1 = 1, P2 = 2, DRAW = 3};
		public static Winner winner = Winner.DRAW;
		public const int LEFT_MOUSE_BUTTON = 0;
		public const int RIGHT_MOUSE_BUTTON = 1;
		public const int MIDDLE_MOUSE_BUTTON =2;
	}
}
