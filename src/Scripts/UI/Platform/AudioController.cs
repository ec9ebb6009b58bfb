using UnityEngine;

namespace DalraRel
{
	/// <summary>
	/// Whether sounds and music play; kept in the player's preferences, on by default.
	/// </summary>
	public class AudioController
	{
		private const string SoundEnabledKey = "SoundEnabled";
		private const string MusicEnabledKey = "MusicEnabled";

		public bool IsSoundEnabled()
		{
			return PlayerPrefs.GetInt(SoundEnabledKey, 1) == 1;
		}

		public bool IsMusicEnabled()
		{
			return PlayerPrefs.GetInt(MusicEnabledKey, 1) == 1;
		}

		public void SetSoundEnabled(bool enabled)
		{
			PlayerPrefs.SetInt(SoundEnabledKey, enabled ? 1 : 0);
			PlayerPrefs.Save();
		}

		public void SetMusicEnabled(bool enabled)
		{
			PlayerPrefs.SetInt(MusicEnabledKey, enabled ? 1 : 0);
			PlayerPrefs.Save();
		}
	}
}
