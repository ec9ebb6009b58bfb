namespace DalraRel
{
	/// <summary>
	/// The states of the main menu's state machine (MainMenuStateMachine).
	/// </summary>
	public enum MainMenuState
	{
		MainMenuStart,
		SplashScreen,
		BackgroundAnimation,
		MainMenu,
		OfflineGameMenu,
		NewOfflineGameCreateMenu,
		LoginMenu,
		OnlineGameMenu,
		PlayerOnlineGamesMenu,
		NewOnlineGameCreateMenu,
		LeaveOnlineGameMenu,
		JoinOnlineGameMenu,
		JoinOnlineGameCreateMenu,
		OnlineGameConfigurationMenu,
		HelpAndTutorialMenu,
		RulebookMenu,
		SettingsMenu,
		CreditsMenu,
		ExitGameMenu
	}
}
