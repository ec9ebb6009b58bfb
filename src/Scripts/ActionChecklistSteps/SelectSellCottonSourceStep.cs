/*
 * Stores the ID of the cotton mill selling its cotton, under a localized name and help text; the
 * checklist clears it after each action is built.
 */
namespace DalraRel
{
	public class SelectSellCottonSourceStep : ActionChecklistStep
	{
		public SelectSellCottonSourceStep() : base(Language.Get("ACTION_CHECKLIST_SELECT_SELL_COTTON_SOURCE", "Game"),
			Language.Get("ACTION_CHECKLIST_SELECT_SELL_COTTON_SOURCE_HELP", "Game"))
		{
		}

		public string CottonMillUnityID { get; set; }
	}
}
