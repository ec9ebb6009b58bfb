namespace DalraRel
{
	/// <summary>
	/// The game's debug log, written to Unity's console.
	/// </summary>
	public static class Log
	{
		public static void Debug(string message)
		{
			UnityEngine.Debug.Log(message);
		}
	}
}
