/*
 * Stores the ID of the building chosen to supply iron; a null ID means no source was picked.
 */
namespace DalraRel
{
	public class TakeIronStep : ActionChecklistStep
	{
		public TakeIronStep() : base(Language.Get("ACTION_CHECKLIST_TAKE_IRON", "Game"),
			Language.Get("ACTION_CHECKLIST_TAKE_IRON_HELP", "Game"))
		{
		}
		public string IronSourceUnityID { get; set; }
	}
}
