using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using BrassInternals;

namespace DalraRel
{
	/// <summary>
	/// Popup that owns one OnlineGameListController instance and forwards its started and deleted
	/// events. Join events are not forwarded.
	/// </summary>
	public class OnlineGameView : GenericPopupController
	{
		private Vector3 defaultStartLocation = new Vector3(-300f, 0f, 0f);
		
		public GameObject OnlineGameListPrefab;
		
		private tk2dTextMesh OnlineGameMenuPlayerName;
		private tk2dTextMesh OnlineGameMenuPlayerGames;
		private GameObject OnlinePlayerGamesListPlaceholder;
		
		private GameObject OnlineGameMenuNormalButtons;
		private GameObject OnlineGameMenuLeaveModeButtons;
		private GameObject LeaveGameButton;
		
		private OnlineGameListController OnlineGameListController;
		
		public delegate void OnlineGameStartedHandler(GameObject onlineGameListItem);
		public delegate void OnlineGameDeletedHandler(GameObject onlineGameListItem);
		
		public event OnlineGameStartedHandler OnlineGameStarted = (onlineGameListItem) => { };
		public event OnlineGameDeletedHandler OnlineGameDeleted = (onlineGameListItem) => { };
		
		#region Unity Methods
		
		/// <summary>
		/// Awake this instance.
		/// </summary>
		private void Awake()
		{
			PrepareReferences();
			// Order matters: the placeholder reference is needed to parent the list, and the list
			// must exist before its events are subscribed to.
			CreateOnlinePlayerGamesList();
			EnableUIDelegates();
		}
		
		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		private void OnDestroy()
		{
			DisableUIDelegates();
		}
		
		#endregion
		
		#region Public Methods

		public override void HidePopup()
		{
			// Restores the default start location before the base class hides the popup.
			StartLocation = defaultStartLocation;
			base.HidePopup();
		}
		
		/// <summary>
		/// Shows the popup by sliding from right.
		/// </summary>
		public override void ShowPopupBySlidingFromRight()
		{
			UpdatePlayerInfo();
			// Both button groups are hidden on show. ShowPlayerGames or ShowLeaveGame must be
			// called to reveal one.
			DisableButtons();
			
			base.ShowPopupBySlidingFromRight();
		}
		
		/// <summary>
		/// Shows the popup by sliding from left.
		/// </summary>
		public override void ShowPopupBySlidingFromLeft()
		{
			UpdatePlayerInfo();
			DisableButtons();
			
			base.ShowPopupBySlidingFromLeft();
		}
		
		/// <summary>
		/// Shows the player games.
		/// </summary>
		public void ShowPlayerGames()
		{
			OnlineGameMenuNormalButtons.SetActive(true);
			OnlinePlayerGamesListPlaceholder.SetActive(true);
		}
		
		/// <summary>
		/// Hides the player games.
		/// </summary>
		public void HidePlayerGames()
		{
			OnlineGameMenuNormalButtons.SetActive(false);
			OnlinePlayerGamesListPlaceholder.SetActive(false);
		}
		
		/// <summary>
		/// Shows the leave game.
		/// </summary>
		public void ShowLeaveGame()
		{
			OnlineGameMenuLeaveModeButtons.SetActive(true);
			OnlinePlayerGamesListPlaceholder.SetActive(true);
			// While in leave mode, clicks on list items raise OnlineGameDeleted instead of
			// OnlineGameStarted.
			OnlineGameListController.EnterGameDeleteMode();
		}
		
		/// <summary>
		/// Hides the leave game.
		/// </summary>
		public void HideLeaveGame()
		{
			OnlineGameMenuLeaveModeButtons.SetActive(false);
			OnlinePlayerGamesListPlaceholder.SetActive(false);
			OnlineGameListController.ExitGameDeleteMode();
		}
		
		/// <summary>
		/// Sets the online player games.
		/// </summary>
		/// <param name="playerGames">Player games.</param>
		public void SetOnlineGameList(List<OnlineGame> playerGames)
		{
			// An empty list disables the leave button, since there is nothing to leave.
			OnlineGameListController.SetOnlineGameList(playerGames);
			
			if (playerGames.Count > 0) {
				EnableLeaveGameButton();
				
			} else {
				DisableLeaveGameButton();
			}
		}
		
		/// <summary>
		/// Deletes the game.
		/// </summary>
		/// <param name="game">Game.</param>
		public void DeleteGame(OnlineGame game)
		{
			OnlineGameListController.DeleteGame(game);
		}
		
		#endregion
		
		#region Private Methods
		
		/// <summary>
		/// Prepares the references.
		/// </summary>
		protected override void PrepareReferences() 
		{
			base.PrepareReferences();
			
			OnlineGameMenuPlayerName = gameObject.transform.Find("Popup/PlayerInfo/PlayerName").GetComponent<tk2dTextMesh>();
			OnlineGameMenuPlayerGames = gameObject.transform.Find("Popup/PlayerInfo/PlayerGames").GetComponent<tk2dTextMesh>();
			OnlinePlayerGamesListPlaceholder = gameObject.transform.Find("Popup/OnlinePlayerGamesListPlaceholder").gameObject;
			OnlineGameMenuNormalButtons = gameObject.transform.Find("Popup/Buttons/NormalButtons").gameObject;
			OnlineGameMenuLeaveModeButtons = gameObject.transform.Find("Popup/Buttons/LeaveModeButtons").gameObject;
			LeaveGameButton = gameObject.transform.Find("Popup/Buttons/NormalButtons/LeaveGameButton").gameObject;
		}
		
		/// <summary>
		/// Creates the online player games list.
		/// </summary>
		private void CreateOnlinePlayerGamesList()
		{
			GameObject go = (GameObject) Instantiate (OnlineGameListPrefab);
		    // This name must match the last segment of the path looked up after parenting.
		    go.name = "OnlinePlayerGameList";
		    // Assigning transform.parent keeps the world transform, so local position and scale
		    // are reset afterwards.
		    go.transform.parent = OnlinePlayerGamesListPlaceholder.transform;
		    go.transform.localPosition = Vector3.zero;
		    go.transform.localScale = Vector3.one;
			
			OnlineGameListController = gameObject.transform.Find("Popup/OnlinePlayerGamesListPlaceholder/OnlinePlayerGameList").GetComponent<OnlineGameListController>();
		}
		
		/// <summary>
		/// Enables the UI delegates.
		/// </summary>
		private void EnableUIDelegates()
		{
			OnlineGameListController.OnlineGameStarted += GameStartedHandler;
			OnlineGameListController.OnlineGameDeleted += GameDeletedHandler;
		}
		
		/// <summary>
		/// Disables the UI delegates.
		/// </summary>
		private void DisableUIDelegates()
		{
			// Mirrors EnableUIDelegates, so the list holds no handlers of this popup after it is
			// destroyed.
			OnlineGameListController.OnlineGameStarted -= GameStartedHandler;
			OnlineGameListController.OnlineGameDeleted -= GameDeletedHandler;
		}
		
		/// <summary>
		/// Player started game handler.
		/// </summary>
		/// <param name="onlineGameListItem">Online game list item.</param>
		public void GameStartedHandler(GameObject onlineGameListItem)
		{
			OnlineGameStarted (onlineGameListItem);
		}
		
		/// <summary>
		/// Player deleted game handler.
		/// </summary>
		/// <param name="onlineGameListItem">Online game list item.</param>
		public void GameDeletedHandler(GameObject onlineGameListItem)
		{
			OnlineGameDeleted (onlineGameListItem);
		}
		
		/// <summary>
		/// Updates the player info.
		/// </summary>
		private void UpdatePlayerInfo()
		{
			OnlineGameMenuPlayerName.text = BrassBackend.Instance.LoggedPlayerInfo.PlayerName;
			// The localized format takes won, lost and withdrawn counts in that order.
			// InvariantCulture keeps number formatting independent of device locale.
			OnlineGameMenuPlayerGames.text = string.Format(CultureInfo.InvariantCulture,
															Language.Get("ONLINE_PLAYER_GAMES_STATS", "MainMenu"),
															BrassBackend.Instance.LoggedPlayerInfo.GamesWon,
															BrassBackend.Instance.LoggedPlayerInfo.GamesLost,
															BrassBackend.Instance.LoggedPlayerInfo.GamesWithdrawn);
		}
		
		/// <summary>
		/// Disables the buttons.
		/// </summary>
		private void DisableButtons()
		{
			OnlineGameMenuNormalButtons.SetActive(false);
			OnlineGameMenuLeaveModeButtons.SetActive(false);
		}
		
		/// <summary>
		/// Disables the leave game button.
		/// </summary>
		private void DisableLeaveGameButton()
		{
			// LeaveGameButton lives under NormalButtons, so its enabled state persists while that
			// group is hidden.
			ButtonDisableComponent[] buttonDisableComponents = LeaveGameButton.GetComponentsInChildren<ButtonDisableComponent>();
			
			foreach (ButtonDisableComponent buttonDisableComponent in buttonDisableComponents) {
				buttonDisableComponent.DisableButton();
			}
		}
		
		/// <summary>
		/// Enables the leave game button.
		/// </summary>
		private void EnableLeaveGameButton()
		{
			ButtonDisableComponent[] buttonDisableComponents = LeaveGameButton.GetComponentsInChildren<ButtonDisableComponent>();
			
			foreach (ButtonDisableComponent buttonDisableComponent in buttonDisableComponents) {
				buttonDisableComponent.EnableButton(true);
			}
		}
		
		#endregion
	}
}
