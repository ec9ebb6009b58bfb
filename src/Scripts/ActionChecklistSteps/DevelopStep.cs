/*
 * Stores which building the player chose to develop, under a localized step name and help text.
 */
namespace DalraRel
{
	public class DevelopStep : ActionChecklistStep
	{
		public DevelopStep() : base(Language.Get("ACTION_CHECKLIST_DEVELOP_INDUSTRY", "Game"),
		                                    Language.Get("ACTION_CHECKLIST_DEVELOP_INDUSTRY_HELP", "Game"))
		{
		}
		public string BuildingUnityID { get; set; }
	}
}
