namespace BrassInternals {
	/// <summary>
	/// A new coal mine on a route to a port sells its coal to the empty spaces of the coal track,
	/// each cube paying its price to the mine's owner; an emptied mine flips.
	/// </summary>
	public class FillCoalMarketRule : Rule {
		private CoalMine mine;

		public FillCoalMarketRule(CoalMine mine) {
			this.mine = mine;
		}

		public override bool Check() {
			return true;
		}

		/// <summary>
		/// The slot of a port (or border port) on the board that lies on a current coal route from the region.
		/// </summary>
		private static BuildingSlot FindPortSlot(Region from) {
			foreach (Region r in GameState.Instance.Regions) {
				foreach (BuildingSlot slot in r.Slots) {
					if (slot.Building is Port && SupplyCoalRule.IsOnCoalRoute(from, r)) {
						return slot;
					}
				}
			}
			return null;
		}

		public override bool Apply() {
			GameState gs = GameState.Instance;
			BuildingSlot portSlot = FindPortSlot(mine.GetBuildingSlot().GetRegion());
			if (portSlot == null) {
				return true;
			}
			int amount = 0;
			int cash = 0;
			while (mine.HasCoal && gs.CoalDemand > 0) {
				gs.CoalDemand--;
				cash += gs.CoalPrice;
				((ICoalSourceInternal)mine).BurnCoal();
				amount++;
			}
			if (amount > 0) {
				mine.owner.Cash += cash;
				GameStateEvents.OnCoalTransported(mine, portSlot, amount, cash);
				if (!mine.HasCoal) {
					mine.Flip();
				}
			}
			return true;
		}
	}
}
