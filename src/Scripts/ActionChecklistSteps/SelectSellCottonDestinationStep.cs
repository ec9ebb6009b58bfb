/*
 * Stores the port chosen to receive cotton and whether the sale goes to the distant market
 * instead.
 */
namespace DalraRel
{
	public class SelectSellCottonDestinationStep : ActionChecklistStep
	{
		public SelectSellCottonDestinationStep() : base(Language.Get("ACTION_CHECKLIST_SELECT_SELL_COTTON_DESTINATION", "Game"),
			Language.Get("ACTION_CHECKLIST_SELECT_SELL_COTTON_DESTINATION_HELP", "Game"))
		{
		}

		public string PortUnityID { get; set; }
		public bool IsToDistantMarket { get; set; }
	}
}
