using System.Linq;

namespace BrassInternals {
	/// <summary>
	/// A region card must name the region; with a building card or no card the region must be in the
	/// player's network (a region with one of its buildings or touched by one of its links),
	/// unless the player has nothing on the board yet.
	/// </summary>
	public class CanBuildInRegionRule : Rule {
		private Player player;
		private Region region;
		private Card card;

		public CanBuildInRegionRule(Player player, Region region, Card card) {
			this.player = player;
			this.region = region;
			this.card = card;
		}

		public override bool Check() {
			if (card is RegionCard) {
				return ((RegionCard)card).TargetRegion == region;
			}
			bool hasLinks = Connection.allConnections.Any(c => c.Owner == player);
			if (!hasLinks && GameLogic.GetBuildingsOwnedBy(player).Count == 0) {
				return true;
			}
			return region.Slots.Any(slot => slot.Building != null && slot.Building.owner == player)
				|| region.Connections.Any(c => c.Owner == player);
		}

		public override bool Apply() {
			return true;
		}
	}
}
