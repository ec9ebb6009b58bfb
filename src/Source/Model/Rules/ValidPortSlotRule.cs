namespace BrassInternals {
	/// <summary>
	/// The slot takes ports and is not a border region's slot.
	/// </summary>
	public class ValidPortSlotRule : Rule {
		private Port port;
		private BuildingSlot slot;

		public ValidPortSlotRule(Port port, BuildingSlot slot) {
			this.port = port;
			this.slot = slot;
		}

		public override bool Check() {
			return slot.CanBuild(typeof(Port)) && !(slot.GetRegion() is BorderRegion);
		}

		public override bool Apply() {
			return true;
		}
	}
}
