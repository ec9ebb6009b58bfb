using DalraRel;
using UnityEngine;
using Xunit;

namespace Brass.Tests
{
	public class PlatformTests
	{
		[Fact]
		public void LanguageReadsEverySheetOfTheStringsFile()
		{
			Assert.Equal("English", Language.CurrentLanguage());
			Assert.Equal("On", Language.Get("ON", "MainMenu"));
			Assert.Equal("Build industry", Language.Get("ACTION_NAME_BUILD_INDUSTRY", "Game"));
			Assert.Equal("Open the build menu.", Language.Get("C02S08", "Tutorial"));
			Assert.Equal("Round 3 of 10", string.Format(Language.Get("ONLINE_GAME_LIST_ITEM_PROGRESS_TEXT", "MainMenu"), 3, 10));
			Assert.Equal("Rail era", UIHelper.GetEraText(1));
		}

		[Fact]
		public void AudioSettingsAreOnByDefaultAndKeptInThePreferences()
		{
			PlayerPrefs.DeleteAll();
			var audio = new AudioController();
			Assert.True(audio.IsSoundEnabled());
			Assert.True(audio.IsMusicEnabled());

			audio.SetMusicEnabled(false);

			var later = new AudioController();
			Assert.False(later.IsMusicEnabled());
			Assert.True(later.IsSoundEnabled());
		}
	}
}
