/*
 * Builds a canal or rail link between two regions as a player action: the public constructor
 * serializes the card, both region names and the coal source into a comma-separated string, and
 * the internal one parses that string back and looks each part up in the game state. Both then
 * call MakeRules, which fills the rule list that the base class checks and applies.
 */
using System;

namespace BrassInternals
{
	/// <summary>
	/// Covers building both canal and rail links
	/// </summary>
	public class BuildLinkAction : Action {
		
		private Region r1;
		private Region r2;
		private ICoalSource coalSource;
		
		public BuildLinkAction(Card card, Player player, Region r1, Region r2, ICoalSource coal) : base(player) {
			// Regions are stored by Name, not by Unity ID, so parts[1] and parts[2] are resolved
			// through GetRegion when parsing.
			this.paramsString = string.Join(",", GetUnityId(card), r1.Name, r2.Name, GetUnityId(coal as IUnityObject));

			MakeRules(card, r1, r2, coal);

			this.description = "Action: Link; Card: " 
				+ card 
				+ "; Region1: " 
				+ r1.Name 
				+ "; Region2: " 
				+ r2.Name
				+ "; Coal source: "
				+ coal;

		}

		internal BuildLinkAction(string actionParams) {
			this.paramsString = actionParams;

			string[] parts = SplitParamsString(actionParams);

			Card card = GameLogic.GetCard(parts[0]);
			Region r1 = GameState.Instance.GetRegion(parts[1]);
			Region r2 = GameState.Instance.GetRegion(parts[2]);
			ICoalSource coal = GameState.FindObject(parts[3]) as ICoalSource;

			MakeRules(card, r1, r2, coal);
		}

		public Region GetRegion1() {
			return r1;
		}

		public Region GetRegion2() {
			return r2;
		}

		/**
		 * Only relevant for rail links
		 */
		public ICoalSource GetCoalSource() {
			return coalSource;
		}

		private void MakeRules(Card card, Region r1, Region r2, ICoalSource coal) {
			rules.Add(new PlayerTurnRule(player));
			if (card != null) {
				rules.Add(new PlayCardRule(card, player));
				if (GameState.Instance.Period == Periods.Rail)
					actionsUsed = 0;	// 2 rail links, 1 card
			}

			if (GameState.Instance.Period == Periods.Rail)
				rules.Add(new SupplyCoalRule(player, new Region[] { r1, r2 }, coal));

			// The card is passed as null, and only one of the two regions has to allow building.
			rules.Add(new OrRule(new CanBuildInRegionRule(player, r1, null), new CanBuildInRegionRule(player, r2, null)));
			rules.Add(new BuildConnectionRule(player, r1, r2));

			if (GameState.Instance.Period == Periods.Rail) {
				// In the rail period, a link with a card marks this type as the complex action in
				// progress and uses zero actions. The card-less link that follows clears that mark
				// and keeps the default of one action, so the pair costs one card and one action.
				rules.Add(new SetComplexActionRule(card==null? null : this.GetType()));
			}

			this.card = card;
			this.r1 = r1;
			this.r2 = r2;
			coalSource = coal;
		}
	}
}
