/*
 * Builds a develop-industry action from a four-step checklist: discard a card, pick a building,
 * take iron, then confirm. CreateAction reads the IDs the steps collected, resolves them through
 * GameLogic and passes them to DevelopAction for the current player. An end action is always
 * required, and SetupFor2ndAction reopens every step except the discard so a second develop can
 * follow without discarding again.
 */
using System;
using BrassInternals;
using Action = BrassInternals.Action;

namespace DalraRel
{
	public class DevelopActionChecklist : ActionChecklist
	{
		public DevelopActionChecklist()
		{
			ActionName = Language.Get("ACTION_NAME_DEVELOP_INDUSTRY", "Game");
			Steps = new ActionChecklistStep[] { new DiscardCardStep(),
												new DevelopStep(),
												new TakeIronStep(),
												new ConfirmActionStep() };
		}

		public override Action CreateAction()
		{
			DiscardCardStep discard = GetStep<DiscardCardStep>();
			DevelopStep step = GetStep<DevelopStep>();
			TakeIronStep takeIron = GetStep<TakeIronStep>();
			Card card = GameLogic.GetCard(discard.CardUnityID);
			// Only the building's runtime type is passed on, not the building itself; a null
			// building ID gives a null type.
			Type buildingType = step.BuildingUnityID != null ?  GameLogic.GetBuilding(step.BuildingUnityID).GetType() : null;
			// The as-cast gives null when the chosen building is not an IIronSource, the same as
			// when no source was picked.
			IIronSource ironSource = takeIron.IronSourceUnityID != null ?  GameLogic.GetBuilding(takeIron.IronSourceUnityID) as IIronSource : null;

			// The card is null-checked here because the log would otherwise throw before the
			// action is built.
			Log.Debug("[ActionChecklist] Develop action: card = " + (card != null ? card.UnityID : null) + ", building = " +  buildingType + ", ironSource = " + ironSource);
			return new DevelopAction(card, GameLogic.CurrentPlayer(), buildingType, ironSource);
		}

		public override Action CreateEndAction()
		{
			Log.Debug("[ActionChecklist] End develop action");
			return new EndComplexAction(GameLogic.CurrentPlayer());
		}

		public override bool IsEndActionNeeded()
		{
			return true;
		}

		public override void SetupFor2ndAction()
		{
			MarkStepAsComplete(typeof(DiscardCardStep));
			MarkStepAsIncomplete(typeof(DevelopStep));
			MarkStepAsIncomplete(typeof(TakeIronStep));
			MarkStepAsIncomplete(typeof(ConfirmActionStep));
			// The discard stays marked complete but its card ID is cleared, so the first action's
			// card is not reused.
			GetStep<DiscardCardStep>().CardUnityID = string.Empty;
		}
	}
}
