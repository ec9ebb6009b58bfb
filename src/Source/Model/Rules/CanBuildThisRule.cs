using System.Collections.Generic;

namespace BrassInternals {
	/// <summary>
	/// The building is the top tile of its type in the player's stacks and may be built in the current period;
	/// it costs its price, and applying takes it off the stack.
	/// </summary>
	public class CanBuildThisRule : Rule {
		private Player player;
		private Building building;

		public CanBuildThisRule(Player player, Building building) {
			this.player = player;
			this.building = building;
		}

		public override bool Check() {
			moneyCost = building.price;
			Stack<Building> stack = player.GetStack(building.GetType());
			return stack != null && stack.Count > 0 && stack.Peek() == building
				&& building.CanBuildInPeriod(GameState.Instance.Period);
		}

		public override bool Apply() {
			player.GetStack(building.GetType()).Pop();
			return true;
		}
	}
}
