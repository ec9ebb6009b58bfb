/*
 * Builds a BuildAction from the answers gathered by five steps, reading each step by type and
 * resolving the stored Unity IDs into game objects.
 */
using BrassInternals;

namespace DalraRel
{
	// ActionChecklist specialization for the Build Action
	public class BuildActionChecklist : ActionChecklist
	{
		public BuildActionChecklist()
		{
			ActionName = Language.Get("ACTION_NAME_BUILD_INDUSTRY", "Game");
			// Step order sets the order the player is taken through, because the next step is
			// always the first needed, uncompleted one in this array.
			Steps = new ActionChecklistStep[]
			{
				new SelectBuildLocationStep(),
				new DiscardCardStep(),
				new DeliverCoalStep(),
				new TakeIronStep(),
				new ConfirmActionStep()
			};
		}

		public override Action CreateAction ()
		{
			DiscardCardStep discardCardStep = GetStep<DiscardCardStep>();
			SelectBuildLocationStep selectBuildLocationStep = GetStep<SelectBuildLocationStep>();
			DeliverCoalStep deliverCoalStep = GetStep<DeliverCoalStep>();
			TakeIronStep takeIronStep = GetStep<TakeIronStep>();

			Card card = GameLogic.GetCard(discardCardStep.CardUnityID);
			BuildingSlot buildingSlot = GameLogic.GetBuildingSlot(selectBuildLocationStep.BuildingSlotUnityID);
			Building building = GameLogic.GetBuilding(selectBuildLocationStep.BuildingUnityID);
			// A coal or iron step without a source ID yields a null source, as happens when that
			// step was marked not needed.
			ICoalSource coalSource = deliverCoalStep.CoalSourceUnityID != null ? GameLogic.GetBuilding(deliverCoalStep.CoalSourceUnityID) as ICoalSource : null;
			IIronSource ironSource = takeIronStep.IronSourceUnityID != null ? GameLogic.GetBuilding(takeIronStep.IronSourceUnityID) as IIronSource : null;

			Log.Debug("[ActionChecklist] Build action: " +
					  "card = " + card +
					  ", buildingSlot = " + buildingSlot +
					  ", building = " + building +
					  ", coalSource = " + coalSource +
					  ", ironSource = " + ironSource);
			// The action is always attributed to the current player, not to a player stored in any
			// step.
			return new BuildAction(card, GameLogic.CurrentPlayer(), building, buildingSlot, ironSource, coalSource);
		}
	}
}
