/*
 * Stores the IDs of the two regions chosen for a connection, under a localized step name and help
 * text.
 */
namespace DalraRel
{
	public class SelectConnectLocationStep : ActionChecklistStep
	{
		public SelectConnectLocationStep() : base(Language.Get("ACTION_CHECKLIST_SELECT_CONNECT_LOCATION", "Game"), Language.Get("ACTION_CHECKLIST_SELECT_CONNECT_LOCATION_HELP", "Game"))
		{
		}

		public string Region1UnityID { get; set; }
		public string Region2UnityID { get; set; }
	}
}
