/*
 * Stores the ID of the building chosen to supply coal for a build.
 */
namespace DalraRel
{
	public class DeliverCoalStep : ActionChecklistStep
	{
		public DeliverCoalStep() : base(Language.Get("ACTION_CHECKLIST_DELIVER_COAL", "Game"),
			Language.Get("ACTION_CHECKLIST_DELIVER_COAL_HELP", "Game"))
		{
		}
		/// <summary>
		/// When this is null, CreateAction passes a null coal source.
		/// </summary>
		public string CoalSourceUnityID { get; set; }
	}
}
