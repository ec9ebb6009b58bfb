namespace BrassInternals {
	/// <summary>
	/// An unowned connection of the period's type (canal or rail, never a border connection) joins the two
	/// regions and the player has a link token; a canal link costs £3, a rail link £5.
	/// </summary>
	public class BuildConnectionRule : Rule {
		private Player player;
		private Region r1;
		private Region r2;
		private Connection connection;

		public BuildConnectionRule(Player player, Region r1, Region r2) {
			this.player = player;
			this.r1 = r1;
			this.r2 = r2;
		}

		public override bool Check() {
			// Reset first, so a refused check leaves no cost from an earlier one.
			moneyCost = 0;
			// Kept for Apply, which relies on a Check that returned true.
			connection = r1 != null ? r1.GetConnectionTo(r2) : null;
			bool rail = GameState.Instance.Period == Periods.Rail;
			if (connection == null || connection.Owner != null || player.ConnectionTokens <= 0
				|| connection.IsType(ConnectionTypes.Border)
				|| !connection.IsType(rail ? ConnectionTypes.Rail : ConnectionTypes.Canal)) {
				return false;
			}
			moneyCost = rail ? 5 : 3;
			return true;
		}

		public override bool Apply() {
			connection.Owner = player;
			player.ConnectionTokens--;
			// Run after the owner is set, so the routes include the new link.
			Connection.UpdateCurrentRoutes();
			return true;
		}
	}
}
