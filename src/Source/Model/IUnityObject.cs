namespace BrassInternals {
	/// <summary>
	/// An object of the model that has a counterpart in the scene, found by its UnityID.
	/// </summary>
	public interface IUnityObject {
		string UnityID { get; }
	}
}
