using System.IO;
using System.Xml.Serialization;
using Stateless;
using UnityEngine;
using BrassInternals;

namespace DalraRel
{
	/// <summary>
	/// The main menu: runs its state machine (MainMenuStateMachine), shows and hides the view of each
	/// state, and does the work of the states whose screen is not a view of this menu.
	/// </summary>
	public class MainMenuPresenter : MonoBehaviour
	{
		private const int OfflineGamePlayers = 4;
		private const int NewOnlineGamePlayers = 2;
		private const int NewOnlineGameDuration = 24;

		[SerializeField]
		private LoginView LoginView;
		[SerializeField]
		private ConnectingView ConnectingView;
		[SerializeField]
		private OnlineGameView OnlineGameView;
		[SerializeField]
		private JoinOnlineGameView JoinOnlineGameView;
		[SerializeField]
		private HelpAndTutorialView HelpAndTutorialView;
		[SerializeField]
		private SettingsView SettingsView;
		[SerializeField]
		private CreditsView CreditsView;
		[SerializeField]
		private RulebookView RulebookView;

		private StateMachine<MainMenuState, MainMenuTrigger> stateMachine;
		private OnlineGame selectedOpenGame;
		private bool replayingActions;
		private Action actionToStore;

		#region Unity Methods

		/// <summary>
		/// Creates the state machine and starts it with the splash screen.
		/// </summary>
		private void Start()
		{
			this.OnlineGameView.OnlineGameStarted += this.OnlineGameStartedHandler;
			this.OnlineGameView.OnlineGameDeleted += this.OnlineGameDeletedHandler;
			this.JoinOnlineGameView.OnlineGameJoined += this.OnlineGameJoinedHandler;
			GameStateEvents.ActionFinished += this.ActionFinishedHandler;

			this.stateMachine = MainMenuStateMachine.CreateMainMenuStateMachine(this);
			this.stateMachine.Fire(MainMenuTrigger.ShowSplashScreen);
		}

		private void Update()
		{
			this.StoreAction();
		}

		private void OnDestroy()
		{
			this.OnlineGameView.OnlineGameStarted -= this.OnlineGameStartedHandler;
			this.OnlineGameView.OnlineGameDeleted -= this.OnlineGameDeletedHandler;
			this.JoinOnlineGameView.OnlineGameJoined -= this.OnlineGameJoinedHandler;
			GameStateEvents.ActionFinished -= this.ActionFinishedHandler;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// The state the menu is in.
		/// </summary>
		public MainMenuState State
		{
			get { return this.stateMachine.State; }
		}

		/// <summary>
		/// Whether help was opened from the offline game menu, where back then goes.
		/// </summary>
		public bool WasInOfflineView { get; private set; }

		/// <summary>
		/// Fires a trigger: how the screen's buttons reach the menu. A trigger that the state does not
		/// take is ignored.
		/// </summary>
		/// <param name="trigger">Trigger.</param>
		public void Fire(MainMenuTrigger trigger)
		{
			if (this.stateMachine.CanFire(trigger))
			{
				this.stateMachine.Fire(trigger);
			}
			else
			{
				Log.Debug($"[MainMenu] '{trigger}' is not taken in '{this.stateMachine.State}'");
			}
		}

		/// <summary>
		/// Logs in on the backend with the email and password of the login view, while the connecting
		/// view shows.
		/// </summary>
		public void Login()
		{
			string email = this.LoginView.EmailEditBox.Text;
			string password = this.LoginView.PasswordEditBox.Text;

			this.ConnectingView.ShowPopup(() =>
			{
				bool loggedIn = BrassBackend.Instance.Login(email, password);
				this.ConnectingView.HidePopup();

				if (loggedIn)
				{
					this.Fire(MainMenuTrigger.UserLoggedIn);
				}
				else
				{
					Log.Debug($"[MainMenu] Login refused for '{email}'");
				}
			});
		}

		#endregion

		#region Main Menu States

		/// <summary>
		/// The splash screen is not a view of this menu: it goes on to the background animation.
		/// </summary>
		public void SplashScreenEntering()
		{
			this.stateMachine.Fire(MainMenuTrigger.StartBackgroundAnimation);
		}

		/// <summary>
		/// The background animation is not a view of this menu: it goes on to the main menu.
		/// </summary>
		public void BackgroundAnimationEntering()
		{
			this.stateMachine.Fire(MainMenuTrigger.BackgroundAnimationCompleted);
		}

		/// <summary>
		/// The main menu's buttons are not a view of this menu.
		/// </summary>
		public void MainMenuEntering()
		{
		}

		public void MainMenuExiting()
		{
		}

		/// <summary>
		/// The offline game menu's buttons are not a view of this menu.
		/// </summary>
		public void OfflineGameMenuEntering(StateMachine<MainMenuState, MainMenuTrigger>.Transition transition)
		{
		}

		public void OfflineGameMenuExiting(StateMachine<MainMenuState, MainMenuTrigger>.Transition transition)
		{
		}

		/// <summary>
		/// Starts a local game of four players.
		/// </summary>
		public void NewOfflineGameCreateMenuEntering()
		{
			GameLogic.StartGame(OfflineGamePlayers, new System.Random().Next());
		}

		public void NewOfflineGameCreateMenuExiting()
		{
		}

		public void LoginMenuEntering()
		{
			this.LoginView.ShowPopup(null, null, () => { });
		}

		public void LoginMenuExiting(StateMachine<MainMenuState, MainMenuTrigger>.Transition transition)
		{
			if (transition.Destination == MainMenuState.OnlineGameMenu)
			{
				this.LoginView.HidePopupBySlidingToLeft();
			}
			else
			{
				this.LoginView.HidePopup();
			}
		}

		/// <summary>
		/// Help remembers where it was opened from; back from the rulebook it comes back to the centre.
		/// </summary>
		public void HelpAndTutorialMenuEntering(StateMachine<MainMenuState, MainMenuTrigger>.Transition transition)
		{
			if (transition.Source == MainMenuState.RulebookMenu)
			{
				this.HelpAndTutorialView.SlideToCenter();
				return;
			}

			this.WasInOfflineView = transition.Source == MainMenuState.OfflineGameMenu;
			this.HelpAndTutorialView.ShowPopup();
		}

		public void HelpAndTutorialMenuExiting(StateMachine<MainMenuState, MainMenuTrigger>.Transition transition)
		{
			if (transition.Destination == MainMenuState.RulebookMenu)
			{
				this.HelpAndTutorialView.SlideToLeft();
			}
			else
			{
				this.HelpAndTutorialView.HidePopup();
			}
		}

		public void RulebookMenuEntering()
		{
			this.RulebookView.ShowPopupBySlidingFromRight();
		}

		public void RulebookMenuExiting()
		{
			this.RulebookView.HidePopupBySlidingToRight();
		}

		public void SettingsMenuEntering()
		{
			this.SettingsView.ShowPopup();
		}

		public void SettingsMenuExiting()
		{
			this.SettingsView.HidePopup();
		}

		public void CreditsMenuEntering()
		{
			this.CreditsView.ShowPopup();
		}

		public void CreditsMenuExiting()
		{
			this.CreditsView.HidePopup();
		}

		/// <summary>
		/// Quits the application.
		/// </summary>
		public void ExitGameMenuEntering()
		{
			Application.Quit();
		}

		public void ExitGameMenuExiting()
		{
		}

		#endregion

		#region Online Game States

		/// <summary>
		/// The online games view slides in after the login, and back to the centre after joining.
		/// </summary>
		public void OnlineGameMenuEntering(StateMachine<MainMenuState, MainMenuTrigger>.Transition transition)
		{
			if (transition.Source == MainMenuState.LoginMenu)
			{
				this.OnlineGameView.ShowPopupBySlidingFromRight();
			}
			else if (transition.Source == MainMenuState.JoinOnlineGameMenu || transition.Source == MainMenuState.JoinOnlineGameCreateMenu)
			{
				this.OnlineGameView.SlideToCenter();
			}
		}

		/// <summary>
		/// The online games view slides out back to the main menu, and aside for joining; it stays for
		/// a new game.
		/// </summary>
		public void OnlineGameMenuExiting(StateMachine<MainMenuState, MainMenuTrigger>.Transition transition)
		{
			if (transition.Destination == MainMenuState.MainMenu)
			{
				this.OnlineGameView.HidePopupBySlidingToRight();
			}
			else if (transition.Destination == MainMenuState.JoinOnlineGameMenu)
			{
				this.OnlineGameView.SlideToLeft();
			}
		}

		/// <summary>
		/// Shows the player's games, as the backend has them now.
		/// </summary>
		public void PlayerOnlineGamesMenuEntering()
		{
			this.OnlineGameView.ShowPlayerGames();
			this.OnlineGameView.SetOnlineGameList(BrassBackend.Instance.GetPlayerGames());
		}

		public void PlayerOnlineGamesMenuExiting()
		{
			this.OnlineGameView.HidePlayerGames();
		}

		/// <summary>
		/// Creates a new public game of the logged player on the backend: all its rounds but the first
		/// are still to come.
		/// </summary>
		public void NewOnlineGameCreateMenuEntering()
		{
			string gameName = string.Format(Language.Get("NEW_ONLINE_GAME_NAME", "MainMenu"), BrassBackend.Instance.LoggedPlayerInfo.PlayerName);
			BrassBackend.Instance.CreateGame(gameName, NewOnlineGamePlayers, NewOnlineGameDuration, false, GameLogic.GetTotalNumberOfTurns(NewOnlineGamePlayers) - 1);

			this.stateMachine.Fire(MainMenuTrigger.NewOnlineGameCreateCompleted);
		}

		public void NewOnlineGameCreateMenuExiting()
		{
		}

		/// <summary>
		/// Leave mode: a game clicked in the list is left.
		/// </summary>
		public void LeaveOnlineGameMenuEntering()
		{
			this.OnlineGameView.ShowLeaveGame();
		}

		public void LeaveOnlineGameMenuExiting()
		{
			this.OnlineGameView.HideLeaveGame();
		}

		/// <summary>
		/// Shows the games open to join.
		/// </summary>
		public void JoinOnlineGameMenuEntering(StateMachine<MainMenuState, MainMenuTrigger>.Transition transition)
		{
			this.JoinOnlineGameView.SetOnlineGameList(BrassBackend.Instance.GetOpenGames());
			this.JoinOnlineGameView.ShowPopup();
		}

		/// <summary>
		/// The open games stay shown while the chosen one is joined.
		/// </summary>
		public void JoinOnlineGameMenuExiting(StateMachine<MainMenuState, MainMenuTrigger>.Transition transition)
		{
			if (transition.Destination != MainMenuState.JoinOnlineGameCreateMenu)
			{
				this.JoinOnlineGameView.HidePopup();
			}
		}

		/// <summary>
		/// Joins the chosen open game; if the backend refuses it, goes back to the open games.
		/// </summary>
		public void JoinOnlineGameCreateMenuEntering()
		{
			if (BrassBackend.Instance.JoinGame(this.selectedOpenGame.Id))
			{
				this.JoinOnlineGameView.HidePopup();
				this.stateMachine.Fire(MainMenuTrigger.JoinOnlineGameClickedCompleted);
			}
			else
			{
				this.stateMachine.Fire(MainMenuTrigger.BackClicked);
			}
		}

		public void JoinOnlineGameCreateMenuExiting()
		{
		}

		/// <summary>
		/// The configuration of a game is not a view of this menu.
		/// </summary>
		public void OnlineGameConfigurationMenuEntering()
		{
		}

		public void OnlineGameConfigurationMenuExiting()
		{
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// A game clicked in the player's list: a game being played is opened.
		/// </summary>
		private void OnlineGameStartedHandler(GameObject onlineGameListItem)
		{
			OnlineGame game = onlineGameListItem.GetComponent<OnlineGameListItemController>().Game;

			if (game.State == OnlineGameState.GAME_STATE_ACTIVE)
			{
				this.OpenOnlineGame(BrassBackend.Instance.GetGame(game.Id));
			}
		}

		/// <summary>
		/// A game clicked in leave mode: it is left on the backend and removed from the list.
		/// </summary>
		private void OnlineGameDeletedHandler(GameObject onlineGameListItem)
		{
			OnlineGame game = onlineGameListItem.GetComponent<OnlineGameListItemController>().Game;

			if (BrassBackend.Instance.LeaveGame(game.Id))
			{
				this.OnlineGameView.DeleteGame(game);
			}
			this.Fire(MainMenuTrigger.LeaveOnlineGameCompleted);
		}

		/// <summary>
		/// A game chosen in the join view.
		/// </summary>
		private void OnlineGameJoinedHandler(GameObject onlineGameListItem)
		{
			this.selectedOpenGame = onlineGameListItem.GetComponent<OnlineGameListItemController>().Game;
			this.Fire(MainMenuTrigger.JoinOnlineGameClickedSelected);
		}

		/// <summary>
		/// Opens an online game: starts it from its seed and players, then replays its stored actions.
		/// </summary>
		private void OpenOnlineGame(OnlineGame game)
		{
			this.StoreAction();
			GameLogic.StartGame(game.Players.Length, game.Seed);
			GameLogic.TypeOfGame = GameLogic.GameType.NETWORK_GAME;
			GameLogic.OnlineGame = game;

			ActionQueue actionQueue = new ActionQueue();
			foreach (string action in game.Actions)
			{
				actionQueue.Enqueue(action);
			}

			// The moves were heard when they were played: no observer hears of them again.
			GameStateObserver[] observers = GameStateEvents.RemoveAllObservers();
			this.replayingActions = true;
			for (Action action = actionQueue.Dequeue(); action != null; action = actionQueue.Dequeue())
			{
				action.Execute();
			}
			this.replayingActions = false;
			foreach (GameStateObserver observer in observers)
			{
				GameStateEvents.AddObserver(observer);
			}
		}

		/// <summary>
		/// An action that the local player executed in an online game is kept, to be stored once its
		/// turn has moved on after it (the next frame or the next action).
		/// </summary>
		private void ActionFinishedHandler(Action action)
		{
			this.StoreAction();

			if (!this.replayingActions && GameLogic.TypeOfGame == GameLogic.GameType.NETWORK_GAME
				&& GameLogic.GetBrassNetworkPlayer(GameLogic.OnlineGame.Players, action.GetPlayer()).PlayerId == GameLogic.OnlineGame.LoggedPlayer.PlayerId)
			{
				this.actionToStore = action;
			}
		}

		/// <summary>
		/// Stores the kept action on the backend in its ActionSerializer form, with the game's progress
		/// after it: the player to play, the period and the rounds after the current one.
		/// </summary>
		private void StoreAction()
		{
			if (this.actionToStore == null)
			{
				return;
			}

			StringWriter writer = new StringWriter();
			new XmlSerializer(typeof(ActionSerializer)).Serialize(writer, (ActionSerializer)this.actionToStore);
			this.actionToStore = null;

			OnlineGame game = GameLogic.OnlineGame;
			GameState gameState = GameState.Instance;
			BrassBackend.Instance.StoreAction(game.Id, writer.ToString(),
				GameLogic.GetBrassNetworkPlayer(game.Players, GameLogic.CurrentPlayer()).PlayerId,
				(int)gameState.Period, GameLogic.GetTotalNumberOfTurns(gameState.Players.Length) - gameState.GameTurn - 1);
		}

		#endregion
	}
}
