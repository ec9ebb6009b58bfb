namespace DalraRel
{
	/// <summary>
	/// The triggers of the main menu's state machine (MainMenuStateMachine): the user's clicks and
	/// the ends of the menu's own work.
	/// </summary>
	public enum MainMenuTrigger
	{
		ShowSplashScreen,
		StartBackgroundAnimation,
		BackgroundAnimationCompleted,
		OfflineGameClicked,
		NewOfflineGameClicked,
		TutorialMenuClicked,
		OnlineGameClicked,
		UserLoggedIn,
		PlayerOnlineGamesMenuClicked,
		NewOnlineGameClicked,
		NewOnlineGameCreateCompleted,
		LeaveOnlineGameClicked,
		LeaveOnlineGameCompleted,
		JoinOnlineGameClicked,
		JoinOnlineGameClickedSelected,
		JoinOnlineGameClickedCompleted,
		OnlineGameConfigurationClicked,
		HelpAndTutorialMenuClicked,
		RulebookMenuClicked,
		SettingsMenuClicked,
		CreditsMenuClicked,
		BackClicked
	}
}
