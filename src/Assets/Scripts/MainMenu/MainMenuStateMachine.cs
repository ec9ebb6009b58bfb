/*
 * Builds the main menu's navigation as a Stateless state machine whose entry and exit actions call
 * into the presenter, so each state change shows or hides one menu view. Three helper methods
 * configure the same machine one after another. The second and third add triggers and actions to
 * states the first has already set up (OfflineGameMenu and OnlineGameMenu), so they must run on
 * the same instance. A single transition handler logs every completed change. Callers drive the
 * menu by firing MainMenuTrigger values. A trigger with no permit in the current state makes
 * Stateless throw unless an unhandled-trigger handler is set.
 */
using Stateless;
using UnityEngine;

namespace DalraRel
{
	// ===========================================================
	// State Machine for the Main Menu
	// ===========================================================
	public class MainMenuStateMachine
	{
		/// <summary>
		/// Returns a machine that starts in MainMenuStart without running any entry action. The
		/// presenter is captured by every action lambda, so it must outlive the machine.
		/// </summary>
		public static StateMachine<MainMenuState, MainMenuTrigger> CreateMainMenuStateMachine (MainMenuPresenter presenter)
		{
			var stateMachine = new StateMachine<MainMenuState, MainMenuTrigger>(MainMenuState.MainMenuStart);
			AddMainMenuStateMachine(stateMachine, presenter);
			AddOfflineGameMenuStateMachine(stateMachine, presenter);
			AddOnlineGameMenuStateMachine(stateMachine, presenter);

			// Runs after each completed transition, including the automatic one fired when
			// OnlineGameMenu is entered.
			stateMachine.OnTransitioned(StateMachineTransitionHandler);

			return stateMachine;
		}


		// ================================================
		// Sub-process: This is the main menu that allows
		// the user to either select the offline or online
		// part of the application (or other).
		// ================================================
		private static void AddMainMenuStateMachine (StateMachine<MainMenuState, MainMenuTrigger> mainMenuStateMachine, MainMenuPresenter presenter)
		{
			// The starting state only branches: ShowSplashScreen goes through the splash first,
			// StartBackgroundAnimation skips it. From the splash, only StartBackgroundAnimation
			// leads on.
			mainMenuStateMachine.Configure (MainMenuState.MainMenuStart)
				.Permit (MainMenuTrigger.ShowSplashScreen, MainMenuState.SplashScreen)
				.Permit (MainMenuTrigger.StartBackgroundAnimation, MainMenuState.BackgroundAnimation);


			mainMenuStateMachine.Configure (MainMenuState.SplashScreen)
				.OnEntry (t => presenter.SplashScreenEntering())
				.Permit (MainMenuTrigger.StartBackgroundAnimation, MainMenuState.BackgroundAnimation);
			
			
			mainMenuStateMachine.Configure (MainMenuState.BackgroundAnimation)
				.OnEntry (t => presenter.BackgroundAnimationEntering())
				.Permit (MainMenuTrigger.BackgroundAnimationCompleted, MainMenuState.MainMenu);
				
				
			// Hub state: every top-level menu is reached from here, and BackClicked here opens the
			// exit menu rather than leaving the machine.
			mainMenuStateMachine.Configure (MainMenuState.MainMenu)
				.OnEntry (t => presenter.MainMenuEntering())
				.OnExit (t => presenter.MainMenuExiting())
				.Permit (MainMenuTrigger.OfflineGameClicked, MainMenuState.OfflineGameMenu)
				.Permit (MainMenuTrigger.OnlineGameClicked, MainMenuState.LoginMenu)				
				.Permit (MainMenuTrigger.HelpAndTutorialMenuClicked, MainMenuState.HelpAndTutorialMenu)
				.Permit (MainMenuTrigger.SettingsMenuClicked, MainMenuState.SettingsMenu)								
				.Permit (MainMenuTrigger.CreditsMenuClicked, MainMenuState.CreditsMenu)
				.Permit (MainMenuTrigger.BackClicked, MainMenuState.ExitGameMenu);
				
				
			// Only Back is permitted here. The new-game and tutorial triggers for this state are
			// added in AddOfflineGameMenuStateMachine.
			mainMenuStateMachine.Configure (MainMenuState.OfflineGameMenu)
			 	.OnEntry (t => presenter.OfflineGameMenuEntering(t))
				.OnExit (t => presenter.OfflineGameMenuExiting(t))
				.Permit (MainMenuTrigger.BackClicked, MainMenuState.MainMenu);

				
			// The online menu is reached only through a successful login (UserLoggedIn), never
			// straight from the main menu.
			mainMenuStateMachine.Configure (MainMenuState.LoginMenu)
				.OnEntry (t => presenter.LoginMenuEntering())
				.OnExit (t => presenter.LoginMenuExiting(t))
				.Permit (MainMenuTrigger.UserLoggedIn, MainMenuState.OnlineGameMenu)
				.Permit (MainMenuTrigger.BackClicked, MainMenuState.MainMenu);

			
			// This entry action runs first. The entry action added later in
			// AddOnlineGameMenuStateMachine then moves on into PlayerOnlineGamesMenu.
			mainMenuStateMachine.Configure (MainMenuState.OnlineGameMenu)
				.OnEntry (t => presenter.OnlineGameMenuEntering(t))
				.OnExit (t => presenter.OnlineGameMenuExiting(t))
				.Permit (MainMenuTrigger.BackClicked, MainMenuState.MainMenu);
				
				
			// Back has two targets chosen by mutually exclusive guards, so exactly one is valid
			// each time. For example, if WasInOfflineView is true, Back returns to
			// OfflineGameMenu; otherwise it returns to MainMenu.
			mainMenuStateMachine.Configure (MainMenuState.HelpAndTutorialMenu)
				.OnEntry (t => presenter.HelpAndTutorialMenuEntering(t))
				.OnExit (t => presenter.HelpAndTutorialMenuExiting(t))
			 	.PermitIf (MainMenuTrigger.BackClicked, MainMenuState.OfflineGameMenu, () => presenter.WasInOfflineView)
				.PermitIf (MainMenuTrigger.BackClicked, MainMenuState.MainMenu, () => presenter.WasInOfflineView == false)
				.Permit (MainMenuTrigger.RulebookMenuClicked, MainMenuState.RulebookMenu);
				
				
			mainMenuStateMachine.Configure (MainMenuState.SettingsMenu)
				.OnEntry (t => presenter.SettingsMenuEntering())
				.OnExit (t => presenter.SettingsMenuExiting())
				.Permit (MainMenuTrigger.BackClicked, MainMenuState.MainMenu);
				
				
			mainMenuStateMachine.Configure (MainMenuState.CreditsMenu)
				.OnEntry (t => presenter.CreditsMenuEntering())
				.OnExit (t => presenter.CreditsMenuExiting())
				.Permit (MainMenuTrigger.BackClicked, MainMenuState.MainMenu);
	

			// The rulebook is nested under help, so Back returns to HelpAndTutorialMenu, not to
			// the main menu.
			mainMenuStateMachine.Configure (MainMenuState.RulebookMenu)
				.OnEntry (t => presenter.RulebookMenuEntering())
				.OnExit (t => presenter.RulebookMenuExiting())
				.Permit (MainMenuTrigger.BackClicked, MainMenuState.HelpAndTutorialMenu);
				
				
			mainMenuStateMachine.Configure (MainMenuState.ExitGameMenu)
				.OnEntry	(t => presenter.ExitGameMenuEntering())
				.OnExit 	(t => presenter.ExitGameMenuExiting())
				.Permit		(MainMenuTrigger.BackClicked, MainMenuState.MainMenu);
		}


		// ================================================
		// Sub-process: This is the submenu for the offline
		// game that allows the player to select if they
		// want a new game or to start the tutorial.
		// ================================================
		private static void AddOfflineGameMenuStateMachine (StateMachine<MainMenuState, MainMenuTrigger> mainMenuStateMachine, MainMenuPresenter presenter)
		{
			// Adds to the OfflineGameMenu configuration created earlier. TutorialMenuClicked
			// reuses the shared help state, whose Back guard decides where to return.
			mainMenuStateMachine.Configure (MainMenuState.OfflineGameMenu)
				.Permit (MainMenuTrigger.NewOfflineGameClicked, MainMenuState.NewOfflineGameCreateMenu)
				.Permit (MainMenuTrigger.TutorialMenuClicked, MainMenuState.HelpAndTutorialMenu);


			mainMenuStateMachine.Configure (MainMenuState.NewOfflineGameCreateMenu)
				.OnEntry (t => presenter.NewOfflineGameCreateMenuEntering())
				.OnExit (t => presenter.NewOfflineGameCreateMenuExiting())
				.Permit (MainMenuTrigger.BackClicked, MainMenuState.OfflineGameMenu);
		}


		// ================================================
		// Sub-process: This is the submenu for the online
		// game that allows the player to create, join or
		// leave online games and configure them.
		// ================================================
		private static void AddOnlineGameMenuStateMachine (StateMachine<MainMenuState, MainMenuTrigger> mainMenuStateMachine, MainMenuPresenter presenter)
		{
			// Entering this state immediately fires PlayerOnlineGamesMenuClicked. After a login,
			// the machine therefore ends in PlayerOnlineGamesMenu instead of staying in the bare
			// parent state.
			mainMenuStateMachine.Configure (MainMenuState.OnlineGameMenu)
				.OnEntry(t => mainMenuStateMachine.Fire(MainMenuTrigger.PlayerOnlineGamesMenuClicked))
				.Permit (MainMenuTrigger.PlayerOnlineGamesMenuClicked, MainMenuState.PlayerOnlineGamesMenu);


			// As a substate of OnlineGameMenu, this state has no BackClicked of its own and
			// inherits the parent's Back to MainMenu.
			mainMenuStateMachine.Configure (MainMenuState.PlayerOnlineGamesMenu)
				.SubstateOf(MainMenuState.OnlineGameMenu)
				.OnEntry (t => presenter.PlayerOnlineGamesMenuEntering())
				.OnExit (t => presenter.PlayerOnlineGamesMenuExiting())
				.Permit (MainMenuTrigger.NewOnlineGameClicked, MainMenuState.NewOnlineGameCreateMenu)
				.Permit (MainMenuTrigger.LeaveOnlineGameClicked, MainMenuState.LeaveOnlineGameMenu)
				.Permit (MainMenuTrigger.JoinOnlineGameClicked, MainMenuState.JoinOnlineGameMenu)
				.Permit (MainMenuTrigger.OnlineGameConfigurationClicked, MainMenuState.OnlineGameConfigurationMenu);
				
				
			// Completing a new game and pressing Back both return to the games list.
			mainMenuStateMachine.Configure (MainMenuState.NewOnlineGameCreateMenu)
				.OnEntry (t => presenter.NewOnlineGameCreateMenuEntering())
				.OnExit (t => presenter.NewOnlineGameCreateMenuExiting())
				.Permit (MainMenuTrigger.NewOnlineGameCreateCompleted, MainMenuState.PlayerOnlineGamesMenu)
				.Permit (MainMenuTrigger.BackClicked, MainMenuState.PlayerOnlineGamesMenu);
	
	
			mainMenuStateMachine.Configure (MainMenuState.LeaveOnlineGameMenu)
				.SubstateOf(MainMenuState.OnlineGameMenu)
				.OnEntry (t => presenter.LeaveOnlineGameMenuEntering())
				.OnExit (t => presenter.LeaveOnlineGameMenuExiting())
				.Permit (MainMenuTrigger.LeaveOnlineGameCompleted, MainMenuState.PlayerOnlineGamesMenu)
				.Permit (MainMenuTrigger.BackClicked, MainMenuState.PlayerOnlineGamesMenu);


			// Join is a two-step flow: selecting a game moves to JoinOnlineGameCreateMenu, and
			// Back from there returns here rather than to the list.
			mainMenuStateMachine.Configure (MainMenuState.JoinOnlineGameMenu)
				.OnEntry (t => presenter.JoinOnlineGameMenuEntering(t))
				.OnExit (t => presenter.JoinOnlineGameMenuExiting(t))
				.Permit (MainMenuTrigger.JoinOnlineGameClickedSelected, MainMenuState.JoinOnlineGameCreateMenu)
				.Permit (MainMenuTrigger.BackClicked, MainMenuState.PlayerOnlineGamesMenu);


			mainMenuStateMachine.Configure (MainMenuState.JoinOnlineGameCreateMenu)
				.OnEntry (t => presenter.JoinOnlineGameCreateMenuEntering())
				.OnExit (t => presenter.JoinOnlineGameCreateMenuExiting())
				.Permit (MainMenuTrigger.JoinOnlineGameClickedCompleted, MainMenuState.PlayerOnlineGamesMenu)
				.Permit (MainMenuTrigger.BackClicked, MainMenuState.JoinOnlineGameMenu);


			// This state is nested one level deeper, under PlayerOnlineGamesMenu, so it is also
			// inside OnlineGameMenu.
			mainMenuStateMachine.Configure (MainMenuState.OnlineGameConfigurationMenu)
				.SubstateOf(MainMenuState.PlayerOnlineGamesMenu)
				.OnEntry (t => presenter.OnlineGameConfigurationMenuEntering())
				.OnExit (t => presenter.OnlineGameConfigurationMenuExiting())
				.Permit (MainMenuTrigger.BackClicked, MainMenuState.PlayerOnlineGamesMenu);
		}


		// =================================================================
		// State Machine Transition Event Handler
		//
		// *** NOTE ***
		// This is an event handler that simply logs that a state transition
		// happened. This is intended for debugging. If you use a custom
		// event handler, you will likely want to keep the Log.Debug at a
		// minimum
		// =================================================================
		private static void StateMachineTransitionHandler (StateMachine<MainMenuState, MainMenuTrigger>.Transition transition)
		{
			// Source and destination are the enum values of the completed transition.
			Log.Debug($"[StateMachine] Transitioned from '{transition.Source}' to '{transition.Destination}'...");
		}
	}
}
