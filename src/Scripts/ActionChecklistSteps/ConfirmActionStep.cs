/*
 * Final step with a localized name and help text and no data of its own.
 */
namespace DalraRel
{
	public class ConfirmActionStep : ActionChecklistStep
	{
		public ConfirmActionStep() : base(Language.Get("ACTION_CHECKLIST_CONFIRM_ACTION", "Game"),
			Language.Get("ACTION_CHECKLIST_CONFIRM_ACTION_HELP", "Game"))
		{
		}
	}
}
