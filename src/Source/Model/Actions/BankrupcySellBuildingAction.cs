using System;

namespace BrassInternals
{
	/// <summary>
	/// Action to sell a building to the bank. Used when player has negative cash.
	/// Returns half of building price to... nobody. It is lost.
	/// </summary>
	public class BankrupcySellBuildingAction : Action {
		private Building building;

		public BankrupcySellBuildingAction(Player player, Building building) : base(player) {
			this.paramsString = GetUnityId(building);

			MakeRules(building);

			this.description = "Action: Bunkrupcy sale; Building: " + building;
		}

		internal BankrupcySellBuildingAction(string actionParams) {
			this.paramsString = actionParams;

			Building building = GameLogic.GetBuilding(actionParams);
			MakeRules(building);
		}

		public Building GetBuilding() {
			return building;
		}

		private void MakeRules(Building building) {
			// Bankruptcy sales spend no action.
			this.actionsUsed = 0;
			rules.Add(new PlayerTurnRule(player));
			rules.Add(new CheckComplexActionRule(this.GetType()));
			rules.Add(new BankrupcyRule(player, building));
			// Ends the complex action once this sale covers the debt, or when this is the last
			// building the player owns. For example, Cash -3 with price 8 gives 3 <= 4. Integer
			// division rounds down, so price 7 allows up to 3.
			if (player.Cash * -1 <= building.price / 2 || GameLogic.GetBuildingsOwnedBy(player).Count == 1) {
				rules.Add(new SetComplexActionRule(null));
			}
			this.building = building;
		}
	}
}
