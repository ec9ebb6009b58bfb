using System;

namespace BrassInternals
{
	/// <summary>
	/// Action to build a building using 1 card  
	/// two separate actions. For limited time, allowed
	/// only during rail period.
	/// </summary>
	public class DoubleActionBuildAction : Action {
		private BuildingSlot targetSlot;
		private Building building;
		private IIronSource ironSource;
		private ICoalSource coalSource;

		// The card is stored in base class
		private Card card2;

		public DoubleActionBuildAction(Card card1, Card card2, Player player, Building b, BuildingSlot bSlot, IIronSource iron, ICoalSource coal)
			: base(player) {
			// There are six fields in the order card1, card2, building, slot, iron, coal. The
			// string constructor reads them by these indexes.
			this.paramsString = string.Join(",", GetUnityId(card1), GetUnityId(card2), GetUnityId(b), GetUnityId(bSlot), GetUnityId(iron as IUnityObject), GetUnityId(coal as IUnityObject));

			MakeRules(card1, card2, b, bSlot, iron, coal);

			this.description = "Action: Build double; Card1: " + card1 + "; Card2: " + card2 + "; Building: " + b + "; Building slot: " + bSlot + "; Iron source: " + ironSource + "; Coal source: " + coal;
		}

		internal DoubleActionBuildAction(string actionParams) {
			this.paramsString = actionParams;

			string[] parts = SplitParamsString(actionParams);

			Card card1 = GameLogic.GetCard(parts[0]);
			Card card2 = GameLogic.GetCard(parts[1]);
			Building b = GameLogic.GetBuilding(parts[2]);
			BuildingSlot bSlot = GameLogic.GetBuildingSlot(parts[3]);
			IIronSource iron = GameState.FindObject(parts[4]) as IIronSource;
			ICoalSource coal = GameState.FindObject(parts[5]) as ICoalSource;

			MakeRules(card1, card2, b, bSlot, iron, coal);
		}

		public BuildingSlot GetTargetSlot() {
			return targetSlot;
		}

		public Building GetBuilding() {
			return building;
		}

		/**
		 * Get building from which iron is being supplied
		 * Could be null, if the building is not ironworks, or supplying door
		 */
		public IIronSource GetIronSource() {
			return ironSource;
		}

		/**
		 * Get building from which coal is being supplied
		 * Could be null, if the building is not coal mine, or supplying door
		 */
		public ICoalSource GetCoalSource() {
			return coalSource;
		}

		public Card GetSecondPlayedCard() {
			return card2;
		}

		private void MakeRules(Card card1, Card card2, Building b, BuildingSlot bSlot, IIronSource iron, ICoalSource coal) {
			// Both actions are subtracted at once. The turn ends only if exactly two were left,
			// because Execute checks for Actions == 0.
			this.actionsUsed = 2;	// this action costs 2

			Region region = bSlot.GetRegion();
			rules.Add(new CheckComplexActionRule(null));
			rules.Add(new PlayerTurnRule(player));
			rules.Add(new PlayCardRule(card1, player));
			rules.Add(new PlayCardRule(card2, player));
			// This is checked before any placement rule, alongside both card plays.
			rules.Add(new CanSpend2ActionsRule());
			rules.Add(new CanBuildThisRule(player, b));

			// Since players develop backwards, a special rule requires player to have at least
			// 1 building of his own in the region (other than upside down buildings).
			if (GameState.Instance.Period == Periods.Canal)
				rules.Add(new NoOwnedBuildingsRule(player, region, bSlot));

			// Unlike BuildAction, no card is passed here, and there is no CanBuildInRegionRule or
			// ValidPortSlotRule.
			rules.Add(new CanBuildHereRule(player, null, b, bSlot));

			if (b.needsCoal)
				rules.Add(new SupplyCoalRule(player, new Region[] { region }, coal));

			if (b.needsIron)
				rules.Add(new SupplyIronRule(player, iron, bSlot.GetRegion()));

			if (b is CoalMine)
				rules.Add(new FillCoalMarketRule(b as CoalMine));

			if (b is IronWorks)
				rules.Add(new FillIronMarketRule(b as IronWorks));

			if (b is Shipyard)
				rules.Add(new FlipShipyardRule(player, b as Shipyard));

			// card1 goes into the base field so history and GetPlayedCard see it. card2 is
			// reachable only through GetSecondPlayedCard.
			this.card = card1;
			this.card2 = card2;
			building = b;
			targetSlot = bSlot;
			ironSource = iron;
			coalSource = coal;
		}
	}
}
