/*
 * Stores the chosen building slot and building for a build; the checklist looks up both through
 * GameLogic when it creates the action.
 */
namespace DalraRel
{
	public class SelectBuildLocationStep : ActionChecklistStep
	{
		public SelectBuildLocationStep() : base(Language.Get("ACTION_CHECKLIST_SELECT_BUILD_LOCATION", "Game"), Language.Get("ACTION_CHECKLIST_SELECT_BUILD_LOCATION_HELP", "Game"))
		{
		}
		public string BuildingSlotUnityID { get; set; }
		public string BuildingUnityID { get; set; }
	}
}
