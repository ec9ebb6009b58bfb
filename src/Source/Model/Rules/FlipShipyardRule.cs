namespace BrassInternals {
	/// <summary>
	/// A new shipyard is flipped as soon as it is built.
	/// </summary>
	public class FlipShipyardRule : Rule {
		private Player player;
		private Shipyard shipyard;

		public FlipShipyardRule(Player player, Shipyard shipyard) {
			this.player = player;
			this.shipyard = shipyard;
		}

		public override bool Check() {
			return true;
		}

		public override bool Apply() {
			shipyard.Flip();
			return true;
		}
	}
}
