/*
 * Builds a pass action: the player discards one card and confirms. CreateAction resolves that card
 * and hands it to PassAction along with the current player.
 */
using System;
using BrassInternals;
using Action = BrassInternals.Action;

namespace DalraRel
{
	public class PassActionChecklist : ActionChecklist
	{
		public PassActionChecklist()
		{
			ActionName = Language.Get("ACTION_NAME_PASS", "Game");
			Steps = new ActionChecklistStep[] { new DiscardCardStep(),
												new ConfirmActionStep()
											  };
		}

		public override Action CreateAction()
		{
			DiscardCardStep discard = GetStep<DiscardCardStep>();
			Card card = GameLogic.GetCard(discard.CardUnityID);

			Log.Debug("[ActionChecklist] Pass action: card = " + card.UnityID);
			return new PassAction(card, GameLogic.CurrentPlayer());
		}
	}
}
