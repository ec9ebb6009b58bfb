// Stand-in for the Unity engine (UnityEngine): Unity does not run here, so this holds only the
// members that the project's code calls, as a plain working object model.
namespace UnityEngine
{
	/// <summary>
	/// Unity's console log: here, the standard output.
	/// </summary>
	public static class Debug
	{
		public static void Log(object message)
		{
			System.Console.WriteLine(message);
		}
	}
}
