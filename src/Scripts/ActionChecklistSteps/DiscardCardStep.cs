/*
 * Stores the ID of the single card the player discards for an action.
 */
namespace DalraRel
{
	public class DiscardCardStep : ActionChecklistStep
	{
		public DiscardCardStep() : base(Language.Get("ACTION_CHECKLIST_DISCARD_CARD", "Game"), Language.Get("ACTION_CHECKLIST_DISCARD_CARD_HELP", "Game"))
		{
		}
		/// <summary>
		/// Sell cotton sets this to null after use; develop sets it to an empty string.
		/// </summary>
		public string CardUnityID { get; set; }
	}
}
