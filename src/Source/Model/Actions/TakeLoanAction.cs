/*
 * Takes a loan by playing a card. The parameters are stored as "cardId,amount" and parsed back
 * with int.Parse, which throws on text that is not a number. The loan is legal only when no
 * complex action is in progress, it is the player's turn, the card can be played and LoanRule
 * accepts the amount.
 */
using System;

namespace BrassInternals
{
	public class TakeLoanAction : Action {
		private int loanAmount;

		public TakeLoanAction(Card card, Player player, int amount) : base(player) {
			this.paramsString = string.Join(",", GetUnityId(card), amount.ToString());

			MakeRules(card, amount);

			this.description = "Action: Loan; Card: "
				+ card
				+ "; Amount: "
				+ amount;

		}

		internal TakeLoanAction(string actionParams) {
			this.paramsString = actionParams;

			string[] parts = SplitParamsString(actionParams);

			Card card = GameLogic.GetCard(parts[0]);
			int amount = int.Parse(parts[1]);

			MakeRules(card, amount);
		}

		public int GetLoanAmount() {
			return loanAmount;
		}

		private void MakeRules(Card card, int amount) {
			rules.Add(new CheckComplexActionRule(null));
			rules.Add(new PlayerTurnRule(player));
			rules.Add(new PlayCardRule(card, player));
			rules.Add(new LoanRule(player, amount));
			this.card = card;
			loanAmount = amount;
		}
	}
}
