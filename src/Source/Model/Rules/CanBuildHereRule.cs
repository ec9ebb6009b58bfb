namespace BrassInternals {
	/// <summary>
	/// The slot takes the building's type and a building card, when given, is for that type; the slot is empty
	/// or holds the player's own tile of the same type at a lower level, which is retired (overbuilding).
	/// Applying puts the building, owned by the player, into the slot.
	/// </summary>
	public class CanBuildHereRule : Rule {
		private Player player;
		private Card card;
		private Building building;
		private BuildingSlot slot;

		public CanBuildHereRule(Player player, Card card, Building building, BuildingSlot slot) {
			this.player = player;
			this.card = card;
			this.building = building;
			this.slot = slot;
		}

		public override bool Check() {
			if (!slot.CanBuild(building.GetType())) {
				return false;
			}
			if (card is BuildingCard && ((BuildingCard)card).BuildingType != building.GetType()) {
				return false;
			}
			Building old = slot.Building;
			return old == null
				|| old.owner == player && old.GetType() == building.GetType() && old.techLvl < building.techLvl;
		}

		public override bool Apply() {
			if (slot.Building != null) {
				slot.Building = null;
			}
			building.owner = player;
			slot.Building = building;
			return true;
		}
	}
}
