namespace BrassInternals {
	/// <summary>
	/// It is the player's turn.
	/// </summary>
	public class PlayerTurnRule : Rule {
		private Player player;

		public PlayerTurnRule(Player player) {
			this.player = player;
		}

		public override bool Check() {
			return player == GameLogic.CurrentPlayer();
		}

		public override bool Apply() {
			return true;
		}
	}
}
