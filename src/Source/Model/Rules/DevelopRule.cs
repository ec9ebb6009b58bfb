using System;
using System.Collections.Generic;

namespace BrassInternals {
	/// <summary>
	/// The player has a tile of the type left; developing removes the top (lowest) one.
	/// </summary>
	public class DevelopRule : Rule {
		private Player player;
		private Type bType;

		public DevelopRule(Player player, Type bType) {
			this.player = player;
			this.bType = bType;
		}

		public override bool Check() {
			Stack<Building> stack = player.GetStack(bType);
			return stack != null && stack.Count > 0;
		}

		public override bool Apply() {
			player.GetStack(bType).Pop();
			return true;
		}
	}
}
