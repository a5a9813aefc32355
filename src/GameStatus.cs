/// <summary>
/// Four game states; their implicit integer values run from 0 to 3.
/// </summary>
public enum GameStatus {
	TimeSkip,
	Choice,
	Aftermatch,
	Ending
}
