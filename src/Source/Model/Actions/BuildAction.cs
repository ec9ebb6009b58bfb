using System;

namespace BrassInternals
{
	/// <summary>
	/// Builds one building in a slot with one card. It keeps the default cost of one action.
	/// </summary>
	public class BuildAction : Action {
		private BuildingSlot targetSlot;
		private Building building;
		private IIronSource ironSource;
		private ICoalSource coalSource;

		public BuildAction(Card card, Player player, Building b, BuildingSlot bSlot, IIronSource iron, ICoalSource coal) : base(player) {
			// The field order written here is card, building, slot, iron, coal. It must match the
			// indexes read in the string constructor.
			this.paramsString = string.Join(",", GetUnityId(card), GetUnityId(b), GetUnityId(bSlot), GetUnityId(iron as IUnityObject), GetUnityId(coal as IUnityObject));

			MakeRules(card, b, bSlot, iron, coal);

			this.description = "Action: Build; Card: " + card + "; Building: " + b + "; Building slot: " + bSlot + "; Iron source: " + ironSource + "; Coal source: " + coal;
		}

		internal BuildAction(string actionParams) {
			this.paramsString = actionParams;

			string[] parts = SplitParamsString(actionParams);

			Card card = GameLogic.GetCard(parts[0]);
			Building b = GameLogic.GetBuilding(parts[1]);
			BuildingSlot bSlot = GameLogic.GetBuildingSlot(parts[2]);
			// Casting with 'as' gives null for "null" or for an object that is not an iron source.
			// The same applies to the coal source below.
			IIronSource iron = GameState.FindObject(parts[3]) as IIronSource;
			ICoalSource coal = GameState.FindObject(parts[4]) as ICoalSource;

			MakeRules(card, b, bSlot, iron, coal);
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

		private void MakeRules(Card card, Building b, BuildingSlot bSlot, IIronSource iron, ICoalSource coal) {
			Region region = bSlot.GetRegion();
			rules.Add(new CheckComplexActionRule(null));
			rules.Add(new PlayerTurnRule(player));
			rules.Add(new PlayCardRule(card, player));
			rules.Add(new CanBuildInRegionRule(player, region, card));
			rules.Add(new CanBuildThisRule(player, b));

			// Since players develop backwards, a special rule requires player to have at least
			// 1 building of his own in the region (other than upside down buildings).
			if (GameState.Instance.Period == Periods.Canal)
				rules.Add(new NoOwnedBuildingsRule(player, region, bSlot));

			rules.Add(new CanBuildHereRule(player, card, b, bSlot));
			
			if(b.needsCoal)
				rules.Add(new SupplyCoalRule(player, new Region[] { region }, coal));
			
			if(b.needsIron)
				rules.Add(new SupplyIronRule(player, iron, bSlot.GetRegion()));

			if (b is CoalMine)
				rules.Add(new FillCoalMarketRule(b as CoalMine));

			if (b is IronWorks)
				rules.Add(new FillIronMarketRule(b as IronWorks));

			if (b is Port)
				rules.Add(new ValidPortSlotRule(b as Port, bSlot));

			if (b is Shipyard)
				rules.Add(new FlipShipyardRule(player, b as Shipyard));

			// Fields are set after the rules are built, so the getters return these values only
			// once MakeRules has run.
			this.card = card;
			building = b;
			targetSlot = bSlot;
			ironSource = iron;
			coalSource = coal;
		}

	}
}
