namespace BrassInternals {
	/// <summary>
	/// The player has 2 actions left this turn.
	/// </summary>
	public class CanSpend2ActionsRule : Rule {
		public override bool Check() {
			return GameState.Instance.Actions >= 2;
		}

		public override bool Apply() {
			return true;
		}
	}
}
