using System.Collections.Generic;

namespace BrassInternals {
	/// <summary>
	/// One coal comes from a coal source on a current route from one of the regions, over connections
	/// that carry coal: a coal mine's coal is free, a port's costs the market price.
	/// </summary>
	public class SupplyCoalRule : Rule {
		private Player player;
		private Region[] regions;
		private ICoalSource coal;

		public SupplyCoalRule(Player player, Region[] regions, ICoalSource coal) {
			this.player = player;
			this.regions = regions;
			this.coal = coal;
		}

		public override bool Check() {
			moneyCost = 0;
			if (coal == null || !coal.HasCoal) {
				return false;
			}
			BuildingSlot sourceSlot = ((Building)coal).GetBuildingSlot();
			if (sourceSlot == null) {
				return false;
			}
			foreach (Region r in regions) {
				if (IsOnCoalRoute(r, sourceSlot.GetRegion())) {
					moneyCost = coal.CoalPrice(1);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Is there a current route between two regions over connections that carry coal?
		/// </summary>
		internal static bool IsOnCoalRoute(Region from, Region to) {
			List<Region> route = Connection.currentRoutes[from][to.GetRegionIndex()];
			if (route == null) {
				return false;
			}
			foreach (Connection c in Connection.ConvertRouteToConnectionList(from, route)) {
				if (!c.CanTransportCoal) {
					return false;
				}
			}
			return true;
		}

		public override bool Apply() {
			((ICoalSourceInternal)coal).BurnCoal();
			GameStateEvents.OnCoalTransported(coal, null, 1, 0);
			if (coal is CoalMine && !coal.HasCoal) {
				((Building)coal).Flip();
			}
			return true;
		}
	}
}
