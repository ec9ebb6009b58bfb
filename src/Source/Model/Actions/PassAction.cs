using System;

namespace BrassInternals
{
	public class PassAction : Action {
		public PassAction(Card card, Player player) : base(player) {
			this.paramsString = GetUnityId(card);
			
			MakeRules(card);

			this.description = "Action: Pass; Card: "
				+ card;

		}

		// Called when deserializing, since a proper constructor can't be called (needs existing game state)
		internal PassAction(string actionParams) {
			// The params string holds only the card's Unity ID, with no comma split.
			this.paramsString = actionParams;
			Card card = GameLogic.GetCard(actionParams);
			MakeRules(card);
		}

		/// <summary>
		/// This only discards the card. With the default actionsUsed of 1, it spends one action.
		/// </summary>
		private void MakeRules(Card card) {
			rules.Add(new CheckComplexActionRule(null));
			rules.Add(new PlayerTurnRule(player));
			rules.Add(new PlayCardRule(card, player));
			this.card = card;
		}
	}
}
