/*
 * Builds a sell-cotton action from steps that collect a card, a cotton mill, a port with a
 * distant-market flag, and a confirmation. CreateAction resolves the selected buildings by ID,
 * casting them to CottonMill and Port (each becomes null if the building is another type). It then
 * clears the card and mill IDs so a following sale starts fresh. An end action is always required,
 * and SetupFor2ndAction reopens every step except the discard so another sale can follow on the
 * same card.
 */
using System;
using BrassInternals;
using Action = BrassInternals.Action;

namespace DalraRel
{
	public class SellCottonActionChecklist : ActionChecklist
	{
		public SellCottonActionChecklist(bool isActionStartedFromBoard)
		{
			ActionName = Language.Get("ACTION_NAME_SELL_COTTON", "Game");

			Steps = new ActionChecklistStep[] { new DiscardCardStep(),
											    new SelectSellCottonSourceStep(),
										        new SelectSellCottonDestinationStep(),
											    new ConfirmActionStep() };

			// Swap the first two steps if the action started from the board
			if (isActionStartedFromBoard)
			{
				// Example: from the board, the order becomes source mill, discard, destination,
				// confirm, so the player picks the mill before the card.
				ActionChecklistStep temp = Steps[0];
				Steps[0] = Steps[1];
				Steps[1] = temp;
			}
		}

		public override Action CreateAction()
		{
			DiscardCardStep discard = GetStep<DiscardCardStep>();
			SelectSellCottonSourceStep from = GetStep<SelectSellCottonSourceStep>();
			SelectSellCottonDestinationStep to = GetStep<SelectSellCottonDestinationStep>();
			Card card = GameLogic.GetCard(discard.CardUnityID);
			CottonMill source = GameLogic.GetBuilding(from.CottonMillUnityID) as CottonMill;
			Port destination = GameLogic.GetBuilding(to.PortUnityID) as Port;
			bool toDistantMarket = to.IsToDistantMarket;

			// The destination port and distant-market flag are not cleared, so they carry over
			// into a second sale until that sale's step sets them again.
			discard.CardUnityID = null;
			from.CottonMillUnityID = null;

			Log.Debug("[ActionChecklist] Sell cotton action: card = " + card + ", cottonMill = " + source + ", port = " + destination + ", toDistantMarket = " + toDistantMarket);
			return new SellCottonAction(card, GameLogic.CurrentPlayer(), source, destination, toDistantMarket);
		}

		public override Action CreateEndAction()
		{
			Log.Debug("[ActionChecklist] End sell cotton action");
			return new EndComplexAction(GameLogic.CurrentPlayer());
		}

		public override bool IsEndActionNeeded()
		{
			return true;
		}

		public override void SetupFor2ndAction()
		{
			// The discard stays complete because a second sale inside the same action does not
			// spend another card.
			MarkStepAsComplete(typeof(DiscardCardStep));
			MarkStepAsIncomplete(typeof(SelectSellCottonSourceStep));
			MarkStepAsIncomplete(typeof(SelectSellCottonDestinationStep));
			MarkStepAsIncomplete(typeof(ConfirmActionStep));
		}
	}
}
