using System;
using BrassInternals;
using UnityEngine;
using Action = BrassInternals.Action;

namespace DalraRel
{
	// ActionChecklists describe the steps required to create a certain type of Action
	// e.g. A build action requires a Card, a build location and coal and optionally iron

	// This abstract class defines the basis of all ActionChecklists
	// Every different type of Action should define it's own ActionChecklist
	// by Subclassing this class
	//
	public abstract class ActionChecklist
	{
		// Events
		public delegate void StepStartedHandler(int stepIndex);
		public event StepStartedHandler StepStarted = delegate { };
		
		public delegate void StepEndedHandler(int stepIndex);
		public event StepEndedHandler StepEnded = delegate { };
		
		public delegate void StepMarkedAsNotNeededHandler(int stepIndex);
		public event StepMarkedAsNotNeededHandler StepMarkedAsNotNeeded = delegate { };
		
		public delegate void StepMarkedAsCompletedHandler(int stepCompletedIndex, int nextStepIndex);
		public event StepMarkedAsCompletedHandler StepMarkedAsCompleted = delegate { };

		public delegate void StepMarkedAsIncompletedHandler(int stepIncompletedIndex, int nextStepIndex);
		public event StepMarkedAsIncompletedHandler StepMarkedAsIncompleted = delegate { };


		public string ActionName
		{	
			get;
			set;
		}

		public ActionChecklistStep[] Steps
		{	
			get;
			set;
		}

		// Current Step in this ActionChecklist
		private int currentStep = -1;
		public int CurrentStep
		{
			get
			{
				return currentStep;
			}
			set
			{
				// when the step is changed execute events
				if (currentStep != value)
				{
					StepEnded(currentStep);
					currentStep = value;
					StepStarted(currentStep);
				}
			}
		}

		public void Init ()
		{
			if (CurrentStep == -1)
			{
				// initialize current step (first uncompleted)
				CurrentStep = GetNextStepIndex();
			}
		}

		public T GetStep<T>()
			where T : ActionChecklistStep
		{
			return (T)Steps[GetStepIndex(typeof(T))];
		}

		public void MarkDeliverCoalStepAsNotNeeded()
		{
			MarkStepAsNotNeeded(typeof(DeliverCoalStep));
		}

		public void MarkTakeIronStepAsNotNeeded()
		{
			MarkStepAsNotNeeded(typeof(TakeIronStep));
		}
		
		public void MarkConfirmActionStepAsComplete()
		{
			MarkStepAsComplete(typeof(ConfirmActionStep));
		}

		public void MarkDiscardCardStepAsComplete()
		{
			MarkStepAsComplete(typeof(DiscardCardStep));
		}

		public void MarkDiscardTwoCardsStepAsComplete()
		{
			MarkStepAsComplete(typeof(DiscardTwoCardsStep));
		}

		public void MarkLoanStepAsComplete()
		{
			MarkStepAsComplete(typeof(LoanStep));
		}

		public void MarkDevelopStepAsComplete()
		{
			MarkStepAsComplete(typeof(DevelopStep));
		}

		public void MarkSelectBuildLocationStepAsComplete()
		{
			MarkStepAsComplete(typeof(SelectBuildLocationStep));
		}

		public void MarkSelectConnectLocationStepAsComplete()
		{
			MarkStepAsComplete(typeof(SelectConnectLocationStep));
		}

		public void MarkSelectSellCottonDestinationStepAsComplete()
		{
			MarkStepAsComplete(typeof(SelectSellCottonDestinationStep));
		}

		public void MarkSelectSellCottonSourceStepAsComplete()
		{
			MarkStepAsComplete(typeof(SelectSellCottonSourceStep));
		}

		public void MarkDeliverCoalStepAsComplete()
		{
			MarkStepAsComplete(typeof(DeliverCoalStep));
		}

		public void MarkTakeIronStepAsComplete()
		{
			MarkStepAsComplete(typeof(TakeIronStep));
		}

		protected void MarkStepAsNotNeeded(Type stepType)
		{
			int stepIndex = GetStepIndex(stepType);
			Steps[stepIndex].IsStepNeeded = false;
			StepMarkedAsNotNeeded(stepIndex);
		}

		protected void MarkStepAsComplete(Type stepType)
		{
			int stepIndex = GetStepIndex(stepType);
			Steps[stepIndex].IsStepCompleted = true;
			int nextStepIndex = GetNextStepIndex();
			CurrentStep = nextStepIndex;
			StepMarkedAsCompleted(stepIndex, nextStepIndex);
		}

		protected void MarkStepAsIncomplete(Type stepType)
		{
			int stepIndex = GetStepIndex(stepType);
			Steps[stepIndex].IsStepCompleted = false;
			int nextStepIndex = GetNextStepIndex();
			CurrentStep = nextStepIndex;
			StepMarkedAsIncompleted(stepIndex, nextStepIndex);
		}

		private int GetStepIndex(Type stepType)
		{
			for (int stepIndex = 0; stepIndex < Steps.Length; stepIndex++)
			{
				ActionChecklistStep currentStep = Steps[stepIndex];
				if (currentStep.GetType().Equals(stepType))
				{
					return stepIndex;
				}
			}
			return -1;
		}

		private int GetNextStepIndex()
		{
			int nextStepIndex = -1;
			for (int stepIndex = 0; stepIndex < Steps.Length; stepIndex++)
			{
				if (Steps[stepIndex].IsStepNeeded && !Steps[stepIndex].IsStepCompleted)
				{
					nextStepIndex = stepIndex;
					break;
				}
			}
			return nextStepIndex;
		}

		public abstract Action CreateAction();

		public virtual Action CreateEndAction()
		{
			return null;
		}

		public virtual bool IsEndActionNeeded()
		{
			return false;
		}

		// currently only the Connect Action has two actions
		// so we don't spread code around the rest of the game implementation
		// there's a function here that handles all necessary changes in the checklist
		// so it can work with a second action.
		public virtual void SetupFor2ndAction()
		{
		}
	}
}
