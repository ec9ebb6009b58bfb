namespace BrassInternals {
	/// <summary>
	/// A rule that an action must comply with: Check tells whether it holds (and sets its money cost),
	/// Apply makes its change to the game.
	/// </summary>
	public abstract class Rule {
		// What complying with this rule costs the player
		public int moneyCost;

		public abstract bool Check();

		public abstract bool Apply();
	}
}
