// Stand-in for PlayMaker (HutongGames.PlayMaker), the game's visual scripting: the code only names
// its namespace in a using line, and a namespace exists only with a type in it.
namespace HutongGames.PlayMaker
{
	internal static class Namespace
	{
	}
}
