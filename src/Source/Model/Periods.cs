namespace BrassInternals {
	/// <summary>
	/// The periods of the game: canal, rail, and the end of the game after the rail period.
	/// </summary>
	public enum Periods {
		Canal,
		Rail,
		Endgame
	}
}
