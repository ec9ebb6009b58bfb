/*
 * Builds a build action that spends two cards in one go. The checklist asks for a location, then
 * two cards, then a coal source, then an iron source, then confirmation. CreateAction resolves
 * each stored ID through GameLogic and creates the action for the current player. Slot and
 * building are looked up directly. Coal and iron sources are optional: each becomes null when no
 * ID was set or when the building is not of that source type.
 */
using System;
using BrassInternals;
using Action = BrassInternals.Action;

namespace DalraRel
{
	public class DoubleActionBuildActionChecklist : ActionChecklist
	{
		public DoubleActionBuildActionChecklist()
		{
			ActionName = Language.Get("ACTION_NAME_BUILD_INDUSTRY", "Game");
			Steps = new ActionChecklistStep[] { new SelectBuildLocationStep(),
												new DiscardTwoCardsStep(),
												new DeliverCoalStep(),
												new TakeIronStep(),
												new ConfirmActionStep() };
		}

		public override Action CreateAction()
		{
			DiscardTwoCardsStep discard = GetStep<DiscardTwoCardsStep>();
			SelectBuildLocationStep step = GetStep<SelectBuildLocationStep>();
			DeliverCoalStep deliverCoal = GetStep<DeliverCoalStep>();
			TakeIronStep takeIron = GetStep<TakeIronStep>();
			Card card1 = GameLogic.GetCard(discard.Card1UnityID);
			Card card2 = GameLogic.GetCard(discard.Card2UnityID);
			BuildingSlot buildingSlot = GameLogic.GetBuildingSlot(step.BuildingSlotUnityID);
			Building building = GameLogic.GetBuilding(step.BuildingUnityID);
			ICoalSource coalSource = deliverCoal.CoalSourceUnityID != null ?  GameLogic.GetBuilding(deliverCoal.CoalSourceUnityID) as ICoalSource : null;
			IIronSource ironSource = takeIron.IronSourceUnityID != null ?  GameLogic.GetBuilding(takeIron.IronSourceUnityID) as IIronSource : null;

			Log.Debug("[ActionChecklist] Double Action Build action: card1 = " + card1 + ", card2 = " + card2 + ", buildingSlot = " + buildingSlot + ", building = " + building + ", coalSource = " + coalSource + ", ironSource = " + ironSource);
			// DoubleActionBuildAction takes the iron source before the coal source, which is the
			// reverse of the order the checklist and the log use.
			return new DoubleActionBuildAction(card1, card2, GameLogic.CurrentPlayer(), building, buildingSlot, ironSource, coalSource);
		}
	}
}
