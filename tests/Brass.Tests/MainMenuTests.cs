/*
 * Drives the main menu through a MainMenuHost, firing triggers, clicking buttons and running
 * frames as the host does, then checks the presenter's state, the popup views shown and the text
 * and colors of scene objects. The engine loop, the backend and PlayerPrefs are shared between
 * tests, so the constructor clears them before it builds the host and runs one second, and Dispose
 * tears the host down and clears the loop again. Click fires a trigger, runs one second and
 * asserts the new state and the exact list of shown views; LogIn goes through the login menu and
 * submits an email and password. The tests cover a command-line tutorial run, the rulebook tabs,
 * the sound switch, every menu state, login, the online game list, and the replay of stored
 * actions when a game is opened.
 */
using System;
using System.IO;
using System.Linq;
using Brass.Host;
using BrassInternals;
using DalraRel;
using UnityEngine;
using Xunit;
using static DalraRel.MainMenuState;
using static DalraRel.MainMenuTrigger;

namespace Brass.Tests
{
	/// <summary>
	/// The main menu in the host example's scene, clicked as the host does.
	/// </summary>
	public class MainMenuTests : IDisposable
	{
		/// <summary>
		/// Path, inside the online game view, of the text shown when the player has no games.
		/// </summary>
		const string NoGamesText = "Popup/OnlinePlayerGamesListPlaceholder/OnlinePlayerGameList/GameList/NoGamesText";

		readonly MainMenuHost host;

		public MainMenuTests()
		{
			EngineLoop.Clear();
			BrassBackend.Instance.Clear();
			PlayerPrefs.DeleteAll();
			this.host = new MainMenuHost();
			this.host.Run(1f);
		}

		public void Dispose()
		{
			this.host.Dispose();
			EngineLoop.Clear();
		}

		[Fact]
		public void HostReachesTheMainMenuAndWalksATutorialChapterToItsEnd()
		{
			// Console output is captured for Program.Main, and the finally restores the real
			// writer even if Main throws, so later tests still write to the console.
			StringWriter output = new StringWriter();
			TextWriter console = Console.Out;
			Console.SetOut(output);
			try
			{
				// The arguments split into "tutorial", "1" and five "TutorialAdvanced", each
				// repeat carrying its own leading space; Main must return 0.
				Assert.Equal(0, Program.Main(("tutorial 1" + string.Concat(Enumerable.Repeat(" TutorialAdvanced", 5))).Split(' ')));
			}
			finally
			{
				Console.SetOut(console);
			}

			Assert.Contains("from 'MainMenuStart' to 'SplashScreen'", output.ToString());
			Assert.Contains("from 'SplashScreen' to 'BackgroundAnimation'", output.ToString());
			Assert.Contains("from 'BackgroundAnimation' to 'MainMenu'", output.ToString());
			Assert.Contains("State: MainMenu", output.ToString());
			// Starting the chapter shows step 1 and the five advances show steps 2 to 6, each
			// printed with its text from the Tutorial table.
			for (int step = 1; step <= 6; step++)
			{
				Assert.Contains($"Tutorial: C01S0{step}: {Language.Get("C01S0" + step, "Tutorial")}", output.ToString());
			}
		}

		[Fact]
		public void RulebookTabShowsItsAreaAloneResetsTheOtherTabsAndShowsTheScrollbar()
		{
			GameObject rulebook = this.host.RulebookView.gameObject;
			string[] tabs = { "Introduction", "Industries", "Mechanics", "Actions", "Strategy" };
			tk2dSprite thumb = Find(rulebook, "Popup/Scrollbar/Thumb").GetComponent<tk2dSprite>();
			Click(HelpAndTutorialMenuClicked, HelpAndTutorialMenu, this.host.HelpAndTutorialView);
			Click(RulebookMenuClicked, RulebookMenu, this.host.RulebookView);
			// Right after the rulebook opens, only the Introduction area is active.
			Assert.Equal(tabs.Select(t => t == "Introduction"), tabs.Select(t => Find(rulebook, "Popup/" + t).activeSelf));
			// Going through the tabs in reverse starts with Strategy, a tab not yet shown, and
			// ends back on Introduction.
			foreach (string tab in tabs.Reverse())
			{
				// A half-scrolled area left idle for two seconds fades the thumb out; clicking the
				// tab and waiting half a second brings the thumb back, scrolls the area to the top
				// and leaves only that tab's area and Down marker active.
				Find(rulebook, "Popup/" + tab).GetComponent<tk2dUIScrollableArea>().Value = 0.5f;
				this.host.Run(2f);
				Assert.Equal(0f, thumb.color.a);
				Assert.True(this.host.Click(tab));
				this.host.Run(0.5f);
				Assert.Equal(1f, thumb.color.a);
				Assert.Equal(0f, Find(rulebook, "Popup/" + tab).GetComponent<tk2dUIScrollableArea>().Value);
				Assert.Equal(tabs.Select(t => t == tab), tabs.Select(t => Find(rulebook, "Popup/" + t).activeSelf));
				Assert.Equal(tabs.Select(t => t == tab), tabs.Select(t => Find(rulebook, "Popup/Tabs/" + t + "/Down").activeSelf));
			}
		}

		[Fact]
		public void SettingsSoundSwitchTurnsTheSoundOffAndOn()
		{
			GameObject settings = this.host.SettingsView.gameObject;
			Click(SettingsMenuClicked, SettingsMenu, this.host.SettingsView);
			// Each click flips the toggle: the label, the audio controller and the toggle's own
			// state follow, and a second click turns the sound back on.
			Assert.True(this.host.Click("SoundToggle"));
			Assert.Equal("Off", Text(settings, "Popup/Sound/SoundOnOff"));
			Assert.False(World.Instance.AudioController.IsSoundEnabled());
			Assert.False(Find(settings, "Popup/Sound/SoundToggle").GetComponent<tk2dUIToggleControl>().IsOn);
			Assert.True(this.host.Click("SoundToggle"));
			Assert.Equal("On", Text(settings, "Popup/Sound/SoundOnOff"));
			Assert.True(World.Instance.AudioController.IsSoundEnabled());
		}

		[Fact]
		public void EachStateShowsItsViewAndCreditsScrollUntilTouched()
		{
			// Walks every menu state and checks the views each one shows; a Click that names no
			// views asserts that none are shown.
			MainMenuHost h = this.host;
			Click(HelpAndTutorialMenuClicked, HelpAndTutorialMenu, h.HelpAndTutorialView);
			Click(RulebookMenuClicked, RulebookMenu, h.RulebookView);
			Click(BackClicked, HelpAndTutorialMenu, h.HelpAndTutorialView);
			Click(BackClicked, MainMenu);
			Click(OfflineGameClicked, OfflineGameMenu);
			Click(TutorialMenuClicked, HelpAndTutorialMenu, h.HelpAndTutorialView);
			Click(BackClicked, OfflineGameMenu);
			Click(NewOfflineGameClicked, NewOfflineGameCreateMenu);
			// A new offline game sets up a four-player local game state.
			Assert.Equal(4, GameState.Instance.Players.Length);
			Assert.Equal(GameLogic.GameType.LOCAL_GAME, GameLogic.TypeOfGame);
			Click(BackClicked, OfflineGameMenu);
			Click(BackClicked, MainMenu);
			Click(SettingsMenuClicked, SettingsMenu, h.SettingsView);
			Click(BackClicked, MainMenu);
			Click(OnlineGameClicked, LoginMenu, h.LoginView);
			Click(BackClicked, MainMenu);

			tk2dUIScrollableArea credits = h.CreditsView.gameObject.GetComponentInChildren<tk2dUIScrollableArea>();
			Click(CreditsMenuClicked, CreditsMenu, h.CreditsView);
			// Credits start at the top and scroll by themselves over half a second;
			// ContentDownClick stops the scrolling, so the value holds through the next half
			// second.
			Assert.Equal(0f, credits.Value);
			h.Run(0.5f);
			float scrolled = credits.Value;
			Assert.True(scrolled > 0f);
			h.CreditsView.ContentDownClick();
			h.Run(0.5f);
			Assert.Equal(scrolled, credits.Value);

			Click(BackClicked, MainMenu);
			// Back from the main menu opens the exit menu, which asks the engine loop to quit.
			Click(BackClicked, ExitGameMenu);
			Assert.True(EngineLoop.QuitRequested);
		}

		[Fact]
		public void NewEmailLogsInAndWrongPasswordStaysOnTheLogin()
		{
			// The backend was cleared, so this email has no account yet; logging in still succeeds
			// and shows the online games view with the player's name and a record of zeros.
			LogIn("ann@example.com", "secret");
			Assert.Equal(PlayerOnlineGamesMenu, this.host.Presenter.State);
			Assert.Equal(new GenericPopupController[] { this.host.OnlineGameView }, this.host.ShownViews);
			Assert.Equal("ann", Text(this.host.OnlineGameView.gameObject, "Popup/PlayerInfo/PlayerName"));
			Assert.Equal("Won 0, lost 0, withdrawn 0", Text(this.host.OnlineGameView.gameObject, "Popup/PlayerInfo/PlayerGames"));

			Click(BackClicked, MainMenu);
			// A wrong password for that account keeps the login menu with only its own view shown,
			// and nobody is logged in.
			LogIn("ann@example.com", "wrong");
			Assert.Equal(LoginMenu, this.host.Presenter.State);
			Assert.Equal(new GenericPopupController[] { this.host.LoginView }, this.host.ShownViews);
			Assert.Null(BrassBackend.Instance.LoggedPlayerInfo);
		}

		[Fact]
		public void GamesAreListedCreatedJoinedAndLeft()
		{
			GameObject view = this.host.OnlineGameView.gameObject;
			tk2dBaseSprite leaveButton = view.GetComponentInChildren<ButtonDisableComponent>().GetComponent<tk2dBaseSprite>();
			LogIn("ann@example.com", "pw");
			// With no games the placeholder text shows and the leave button is not in its normal
			// color.
			Assert.True(Find(view, NoGamesText).activeSelf);
			Assert.NotEqual(GameUIProperties.NormalColor, leaveButton.color);

			// A new game is the only item, showing its default name, size, turn length and waiting
			// status, with the creator in seat 0 and seat 1 hidden; the leave button takes the
			// normal color.
			Click(NewOnlineGameClicked, PlayerOnlineGamesMenu, this.host.OnlineGameView);
			GameObject item = Items().Single();
			Assert.Equal("ann's game", Text(item, "Button/GameNameText"));
			Assert.Equal("2 players", Text(item, "Button/GameTotalPlayersText"));
			Assert.Equal("24 hours per turn", Text(item, "Button/GameDurationText"));
			Assert.Equal("Waiting for players", Text(item, "Button/GameProgressText"));
			Assert.False(Find(item, "Button/GamePrivate").activeSelf);
			Assert.Equal("ann (you)", Text(item, "Button/TurnOrder/Player0"));
			Assert.False(Find(item, "Button/TurnOrder/Player1").activeSelf);
			Assert.Equal(GameUIProperties.NormalColor, leaveButton.color);

			Click(BackClicked, MainMenu);
			// A second player joins the first listed game and returns to the player's games menu,
			// where the game is now in the canal era, round 1 of 10, with that player in seat 1
			// and seat 0's name in green.
			LogIn("bob@example.com", "pw");
			Click(JoinOnlineGameClicked, JoinOnlineGameMenu, this.host.JoinOnlineGameView);
			this.host.ClickGame(0);
			this.host.Run(1f);
			Assert.Equal(PlayerOnlineGamesMenu, this.host.Presenter.State);
			Assert.Equal(new GenericPopupController[] { this.host.OnlineGameView }, this.host.ShownViews);
			item = Items().Single();
			Assert.Equal("Canal era", Text(item, "Button/GameEraText"));
			Assert.Equal("Round 1 of 10", Text(item, "Button/GameProgressText"));
			Assert.Equal("bob (you)", Text(item, "Button/TurnOrder/Player1"));
			Assert.Equal(GameUIProperties.GreenTextColor, Find(item, "Button/TurnOrder/Player0").GetComponent<tk2dTextMesh>().color);

			// Leaving through the leave menu and clicking the game removes it from the backend and
			// from the list, bringing back the placeholder and the leave button's other color.
			Click(LeaveOnlineGameClicked, LeaveOnlineGameMenu, this.host.OnlineGameView);
			this.host.ClickGame(0);
			this.host.Run(1f);
			Assert.Empty(BrassBackend.Instance.GetPlayerGames());
			Assert.Empty(Items());
			Assert.True(Find(view, NoGamesText).activeSelf);
			Assert.NotEqual(GameUIProperties.NormalColor, leaveButton.color);
		}

		[Fact]
		public void OpenedGameReplaysItsActionsAndStoresTheLocalPlayersNext()
		{
			// The game is created and joined directly on the backend, bypassing the menus; only
			// then does the first player open it through the UI.
			BrassBackend backend = BrassBackend.Instance;
			backend.Login("ann@example.com", "pw");
			int id = backend.CreateGame("Duel", 2, 24, false, 9).Id;
			backend.Login("bob@example.com", "pw");
			backend.JoinGame(id);

			LogIn("ann@example.com", "pw");
			this.host.ClickGame(0);
			Assert.Equal(GameLogic.GameType.NETWORK_GAME, GameLogic.TypeOfGame);
			Assert.Equal(id, GameLogic.OnlineGame.Id);
			Player ann = GameLogic.CurrentPlayer();
			string card = ann.Cards[0].UnityID;
			// Once a tenth of a second has passed, the loan of 10 is stored on the backend, the
			// second player is current, and the loan achievement stands at 10.
			Assert.True(new TakeLoanAction(ann.Cards[0], ann, 10).Execute());
			this.host.Run(0.1f);
			Assert.Single(backend.GetGame(id).Actions);
			Assert.Equal("bob", backend.GetGame(id).CurrentPlayer.PlayerName);
			Assert.Equal(10, World.Instance.NativeMobile.GetAchievementProgress("TAKE_LOANS_10"), 3);

			// Opened again, the stored loan is replayed but not counted again.
			Click(BackClicked, MainMenu);
			LogIn("ann@example.com", "pw");
			this.host.ClickGame(0);
			Assert.Equal(10, World.Instance.NativeMobile.GetAchievementProgress("TAKE_LOANS_10"), 3);
			Click(BackClicked, MainMenu);
			LogIn("bob@example.com", "pw");
			this.host.ClickGame(0);
			GameState gs = GameState.Instance;
			// The second player's replay holds the one stored action, the card used for the loan
			// is gone from seat 0's hand, and seat 1 is current.
			Assert.Single(gs.ActionsExecuted);
			Assert.DoesNotContain(card, gs.Players[0].Cards.Select(c => c.UnityID));
			Assert.Same(gs.Players[1], GameLogic.CurrentPlayer());

			// Bob's pass, played as the screen plays it, is stored and replayed when Ann opens the game.
			Assert.True(this.host.Pass());
			this.host.Run(0.1f);
			Assert.Equal(2, backend.GetGame(id).Actions.Count);
			Click(BackClicked, MainMenu);
			LogIn("ann@example.com", "pw");
			this.host.ClickGame(0);
			Assert.Equal(2, GameState.Instance.ActionsExecuted.Count);
		}

		void Click(MainMenuTrigger trigger, MainMenuState state, params GenericPopupController[] shown)
		{
			this.host.Presenter.Fire(trigger);
			this.host.Run(1f);
			Assert.Equal(state, this.host.Presenter.State);
			// Compares the whole list of shown views in order, so calling with no views means none
			// may be shown.
			Assert.Equal(shown, this.host.ShownViews);
		}

		/// <summary>
		/// Fires OnlineGameClicked and expects the login menu, so it must start from the main menu,
		/// which is why tests click Back before logging in again.
		/// </summary>
		void LogIn(string email, string password)
		{
			Click(OnlineGameClicked, LoginMenu, this.host.LoginView);
			this.host.Login(email, password);
			this.host.Run(1f);
		}

		GameObject[] Items()
		{
			// Each online game list item controller under the view stands for one listed game.
			return this.host.OnlineGameView.GetComponentsInChildren<OnlineGameListItemController>().Select(i => i.gameObject).ToArray();
		}

		static GameObject Find(GameObject parent, string path)
		{
			// Paths are slash-separated; one that matches nothing makes Transform.Find return
			// null, so the test fails with an exception here.
			return parent.transform.Find(path).gameObject;
		}

		static string Text(GameObject parent, string path)
		{
			return Find(parent, path).GetComponent<tk2dTextMesh>().text;
		}
	}
}
