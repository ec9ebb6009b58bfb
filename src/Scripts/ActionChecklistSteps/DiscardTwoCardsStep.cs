/*
 * Stores the IDs of both cards discarded for a double-action build, under a localized name and
 * help text.
 */
namespace DalraRel
{
	public class DiscardTwoCardsStep : ActionChecklistStep
	{
		public DiscardTwoCardsStep() : base(Language.Get("ACTION_CHECKLIST_DISCARD_TWO_CARDS", "Game"),
			Language.Get("ACTION_CHECKLIST_DISCARD_TWO_CARDS_HELP", "Game"))
		{
		}
		public string Card1UnityID { get; set; }
		public string Card2UnityID { get; set; }
	}
}
