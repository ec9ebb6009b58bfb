/*
 * Builds a take-loan action from three steps: discard a card, choose an amount, confirm.
 * CreateAction resolves the card and passes the amount to TakeLoanAction for the current player.
 */
using System;
using BrassInternals;
using Action = BrassInternals.Action;

namespace DalraRel
{
	public class LoanActionChecklist : ActionChecklist
	{
		public LoanActionChecklist()
		{
			ActionName = Language.Get("ACTION_NAME_TAKE_LOAN", "Game");
			Steps = new ActionChecklistStep[] { new DiscardCardStep(),
			                                    new LoanStep(),
			                                    new ConfirmActionStep()
			                                  };
		}

		public override Action CreateAction()
		{
			DiscardCardStep discard = GetStep<DiscardCardStep>();
			LoanStep loanAmountStep = GetStep<LoanStep>();
			Card card = GameLogic.GetCard(discard.CardUnityID);
			// LoanAmount is an int property, so it stays 0 if the loan step never set it.
			int loanAmount = loanAmountStep.LoanAmount;

			Log.Debug("[ActionChecklist] Loan action: card = " + card.UnityID + ", loanAmount = " + loanAmount);
			return new TakeLoanAction(card, GameLogic.CurrentPlayer(), loanAmount);
		}
	}
}
