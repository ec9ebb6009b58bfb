/*
 * Builds canal or rail link actions; the rail version adds a coal step and an end action, and
 * SetupFor2ndAction reuses the same checklist for a second link without discarding another card.
 */
using BrassInternals;

namespace DalraRel
{
	// ActionChecklist specialization for the Connect Action
	public class ConnectActionChecklist : ActionChecklist
	{
		public ConnectActionChecklist(bool isActionStartedFromBoard)
		{
			ActionName = Language.Get("ACTION_NAME_BUILD_CONNECTION", "Game");
			// The canal period has no coal step, so later coal lookups must be guarded by period.
			if (GameState.Instance.Period.Equals(Periods.Canal))
			{
				Steps = new ActionChecklistStep[]
				{
					new DiscardCardStep(),
					new SelectConnectLocationStep(),
					new ConfirmActionStep()
				};
			}
			else
			{
				Steps = new ActionChecklistStep[]
				{
					new DiscardCardStep(),
					new SelectConnectLocationStep(),
					new DeliverCoalStep(),
					new ConfirmActionStep()
				};
			}
			
			// When started by tapping the board, the location is chosen before the card.
			if (isActionStartedFromBoard)
			{
				// exchange the two first steps
				var aux = Steps[0];
				Steps[0] = Steps[1];
				Steps[1] = aux;
			}
		}
		
		public override Action CreateAction ()
		{
			DiscardCardStep discardCardStep = GetStep<DiscardCardStep>();
			SelectConnectLocationStep selectConnectLocationStep = GetStep<SelectConnectLocationStep>();
			DeliverCoalStep deliverCoalStep = null;
			
			// Guarded because GetStep on a missing step type would index Steps[-1] and throw.
			if (GameState.Instance.Period.Equals(Periods.Rail))
			{
				deliverCoalStep = GetStep<DeliverCoalStep>();
			}

			Card card = GameLogic.GetCard(discardCardStep.CardUnityID);
			Region region1 = GameState.Instance.GetRegion(selectConnectLocationStep.Region1UnityID);
			Region region2 = GameState.Instance.GetRegion(selectConnectLocationStep.Region2UnityID);
			ICoalSource coalSource = null;
			if (deliverCoalStep != null)
			{
				coalSource = deliverCoalStep.CoalSourceUnityID != null ? GameLogic.GetBuilding(deliverCoalStep.CoalSourceUnityID) as ICoalSource : null;
			}

			// The card ID is cleared after reading, so the card is not reused when the checklist
			// is set up for a second link.
			discardCardStep.CardUnityID = null;

			Log.Debug("[ActionChecklist] Connect action: " +
					  "card = " + card +
					  ", region1 = " + region1 +
					  ", region2 = " + region2 +
					  ", coalSource = " + coalSource);
			return new BuildLinkAction(card, GameLogic.CurrentPlayer(), region1, region2, coalSource);
		}

		public override Action CreateEndAction()
		{
			Log.Debug("[ActionChecklist] End connect action");
			return new EndComplexAction(GameLogic.CurrentPlayer());
		}

		/// <summary>
		/// Only outside the Canal period does the action need a closing EndComplexAction.
		/// </summary>
		public override bool IsEndActionNeeded()
		{
			if (GameState.Instance.Period.Equals(Periods.Canal))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// The discard step stays complete so the second link needs no new card, while location,
		/// coal (rail only) and confirm are reopened; each call recomputes CurrentStep, ending on
		/// the first reopened step.
		/// </summary>
		public override void SetupFor2ndAction ()
		{
			MarkStepAsComplete(typeof(DiscardCardStep));
			MarkStepAsIncomplete(typeof(SelectConnectLocationStep));
			if (GameState.Instance.Period.Equals(Periods.Rail))
			{
				MarkStepAsIncomplete(typeof(DeliverCoalStep));
			}
			MarkStepAsIncomplete(typeof(ConfirmActionStep));
			
			// Region IDs are reset so the second link's location starts empty.
			GetStep<DiscardCardStep>().CardUnityID = string.Empty;
			GetStep<SelectConnectLocationStep>().Region1UnityID = string.Empty;
			GetStep<SelectConnectLocationStep>().Region2UnityID = string.Empty;
		}
	}
}
