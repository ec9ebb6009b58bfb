using System.Globalization;
using BrassInternals;

namespace DalraRel
{
	/// <summary>
	/// Texts and image names that several screens show.
	/// </summary>
	public static class UIHelper
	{
		/// <summary>
		/// The name of the era (a Periods value: canal, rail, end of game).
		/// </summary>
		public static string GetEraText(int era)
		{
			return Language.Get("ERA_" + ((Periods)era).ToString().ToUpperInvariant(), "MainMenu");
		}

		/// <summary>
		/// The time a player has for a turn of an online game, in hours.
		/// </summary>
		public static string GetOnlineGameDurationText(int duration)
		{
			return string.Format(CultureInfo.InvariantCulture, Language.Get("ONLINE_GAME_DURATION", "MainMenu"), duration);
		}

		public static string GetTotalPlayersText(int numberOfPlayers)
		{
			return string.Format(CultureInfo.InvariantCulture, Language.Get("TOTAL_PLAYERS", "MainMenu"), numberOfPlayers);
		}

		/// <summary>
		/// The sprite of the player's avatar, by the player's colour.
		/// </summary>
		public static string GetPlayerAvatarImageName(Player player)
		{
			return "PlayerAvatar" + player.Color;
		}
	}
}
