namespace BrassInternals {
	/// <summary>
	/// A bankrupt player (negative cash) sells one of its buildings on the board: it is retired
	/// and the player gets half its price.
	/// </summary>
	public class BankrupcyRule : Rule {
		private Player player;
		private Building building;

		public BankrupcyRule(Player player, Building building) {
			this.player = player;
			this.building = building;
		}

		public override bool Check() {
			return building.owner == player && building.GetBuildingSlot() != null && player.Cash < 0;
		}

		public override bool Apply() {
			building.GetBuildingSlot().Building = null;
			player.Cash += building.price / 2;
			return true;
		}
	}
}
