/*
 * Base for one checklist entry: a localized name and help text, plus flags for whether the step is
 * needed and whether it is completed, which the checklist updates as the player progresses.
 */
namespace DalraRel
{
	public class ActionChecklistStep
	{
		/// <summary>
		/// The short form marks the step as needed and not yet completed.
		/// </summary>
		public ActionChecklistStep(string stepName, string stepHelpText) : this(stepName, true, false, stepHelpText)
		{
		}

		public ActionChecklistStep(string stepName, bool isStepNeeded, bool isStepCompleted, string stepHelpText)
		{
			StepName = stepName;
			IsStepNeeded = isStepNeeded;
			IsStepCompleted = isStepCompleted;
			StepHelpText = stepHelpText;
		}

		public bool IsStepCompleted { get; set; }
		public bool IsStepNeeded { get; set; }
		public string StepName { get; set; }
		public string StepHelpText { get; set; }
	}
}
