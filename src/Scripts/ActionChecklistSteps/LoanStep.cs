/*
 * Stores the loan amount the player chooses, under a localized step name and help text.
 */
using BrassInternals;

namespace DalraRel
{
	public class LoanStep : ActionChecklistStep
	{
		public LoanStep() : base(Language.Get("ACTION_CHECKLIST_TAKE_LOAN", "Game"),
			Language.Get("ACTION_CHECKLIST_TAKE_LOAN_HELP", "Game"))
		{
		}
		public int LoanAmount { get; set; }
	}
}
