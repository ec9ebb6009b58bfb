namespace BrassInternals {
	/// <summary>
	/// One iron comes from an iron source on the board, no route needed: an iron works' iron is free,
	/// a port's costs the market price.
	/// </summary>
	public class SupplyIronRule : Rule {
		private Player player;
		private IIronSource iron;
		private Region region;

		public SupplyIronRule(Player player, IIronSource iron, Region region) {
			this.player = player;
			this.iron = iron;
			this.region = region;
		}

		public override bool Check() {
			moneyCost = 0;
			if (iron == null || !iron.HasIron || ((Building)iron).GetBuildingSlot() == null) {
				return false;
			}
			moneyCost = iron.IronPrice(1);
			return true;
		}

		public override bool Apply() {
			((IIronSourceInternal)iron).BurnIron();
			GameStateEvents.OnIronTransported(iron, null, 1, 0);
			if (iron is IronWorks && !iron.HasIron) {
				((Building)iron).Flip();
			}
			return true;
		}
	}
}
