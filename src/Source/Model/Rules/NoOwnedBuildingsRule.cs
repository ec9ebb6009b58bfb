using System.Linq;

namespace BrassInternals {
	/// <summary>
	/// The player has no building in the region other than the one in the slot (the canal period's rule).
	/// </summary>
	public class NoOwnedBuildingsRule : Rule {
		private Player player;
		private Region region;
		private BuildingSlot slot;

		public NoOwnedBuildingsRule(Player player, Region region, BuildingSlot slot) {
			this.player = player;
			this.region = region;
			this.slot = slot;
		}

		public override bool Check() {
			return !region.Slots.Any(s => s != slot && s.Building != null && s.Building.owner == player);
		}

		public override bool Apply() {
			return true;
		}
	}
}
