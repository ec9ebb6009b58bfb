using System.Collections.Generic;

using UnityEngine;

using BrassInternals;

namespace DalraRel {
	/// <summary>
	/// Shows one list item per game under "GameList/List" and turns item clicks into one of three
	/// events, depending on the current mode.
	/// </summary>
	public class OnlineGameListController : MonoBehaviour {
		public delegate void OnlineGameStartedHandler(GameObject onlineGameListItem);
		public delegate void OnlineGameDeletedHandler(GameObject onlineGameListItem);
		public delegate void OnlineGameJoinedHandler(GameObject onlineGameListItem);
		
		/// <summary>
		/// The events start with an empty handler, so raising them with no subscribers does not
		/// throw.
		/// </summary>
		public event OnlineGameStartedHandler OnlineGameStarted = (onlineGameListItem) => { };
		public event OnlineGameDeletedHandler OnlineGameDeleted = (onlineGameListItem) => { };
		public event OnlineGameJoinedHandler OnlineGameJoined = (onlineGameListItem) => { };
		
		public GameObject OnlineGameListItemPrefab;
		
		private ScrollableAreaComponent ScrollableAreaComponent;
		
		private GameObject List;
		private GameObject OnlinePlayerNoGamesText;
		private GameObject OnlinePlayerFetchingGamesText;
		
		/// <summary>
		/// Vertical step between items. It is negative, so each item sits 220 units below the
		/// previous one.
		/// </summary>
		private readonly float OnlineGameListYOffset = -220f;
		
		#region Unity Methods
		
		/// <summary>
		/// Awake this instance
		/// </summary>
		private void Awake()
		{
			PrepareReferences();
			
			// Only delete mode is reset here. Join mode keeps its default of false.
			IsInGameDeleteMode = false;
		}
		
		#endregion
		
		#region Public Methods
		
		/// <summary>
		/// Sets the online player games.
		/// </summary>
		/// <param name="playerGames">Player games.</param>
		public void SetOnlineGameList(List<OnlineGame> playerGames)
		{
			OnlinePlayerFetchingGamesText.SetActive(false);
			
			// Old items are destroyed in both branches, so entries from an earlier fetch never
			// remain.
			if (playerGames.Count == 0) {
				OnlinePlayerNoGamesText.SetActive(true);
				DestroyOnlineGameList();
			
			} else {
				OnlinePlayerNoGamesText.SetActive(false);
				DestroyOnlineGameList();
				CreateOnlineGameList(playerGames);
			}
		}
		
		#region Delete Mode

		/// <summary>
		/// Determines whether this instance is in game delete mode.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is in game delete mode; otherwise, <c>false</c>.
		/// </value>
		public bool IsInGameDeleteMode { get; set; }
		
		/// <summary>
		/// Enters the game delete mode.
		/// </summary>
		public void EnterGameDeleteMode()
		{
			if(!IsInGameDeleteMode)
			{
				EnableDeleteMode();
				IsInGameDeleteMode = true;
			}
		}
		
		/// <summary>
		/// Exits the game delete mode.
		/// </summary>
		public void ExitGameDeleteMode()
		{
			if(IsInGameDeleteMode)
			{
				DisableDeleteMode();
				IsInGameDeleteMode = false;
			}
		}
		
		/// <summary>
		/// Deletes the game.
		/// </summary>
		/// <param name="game">Game.</param>
		public void DeleteGame(OnlineGame game)
		{			
			// Every item whose Id matches is removed, including duplicates. DestroyImmediate
			// removes them at once, so the count check below no longer sees them. With Destroy
			// they would linger until the end of the frame, and the "no games" text would not
			// appear after the last delete.
			foreach(OnlineGameListItemController onlineGameListItemController in List.GetComponentsInChildren<OnlineGameListItemController>())
			{
				if (onlineGameListItemController.Game.Id == game.Id) {
					DestroyImmediate (onlineGameListItemController.gameObject);
				}
			}
			
			if(List.GetComponentsInChildren<OnlineGameListItemController>().Length == 0)
			{
				OnlinePlayerNoGamesText.SetActive(true);
			}
		}
		
		#endregion
		
		#region GameJoin Mode

		/// <summary>
		/// Determines whether this instance is in game join mode.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is in game join mode; otherwise, <c>false</c>.
		/// </value>
		public bool IsInGameJoinMode { get; set; }
		
		/// <summary>
		/// Enters the game join mode.
		/// </summary>
		public void EnterGameJoinMode()
		{
			if(!IsInGameJoinMode)
			{
				IsInGameJoinMode = true;
			}
		}
		
		/// <summary>
		/// Exits the game join mode.
		/// </summary>
		public void ExitGameJoinMode()
		{
			if(IsInGameJoinMode)
			{
				IsInGameJoinMode = false;
			}
		}
		
		#endregion
		
		#endregion
		
		#region Private Methods
		
		/// <summary>
		/// Players clicked game handler.
		/// </summary>
		/// <param name="onlineGameListItem">Online game list item.</param>
		private void OnOnlineGameListItemClicked(GameObject onlineGameListItem)
		{
			// Delete mode is checked first, so if both modes are set a click is reported as a
			// delete.
			if(IsInGameDeleteMode)
			{
				OnlineGameDeleted(onlineGameListItem);
				
			} else if (IsInGameJoinMode) {
				OnlineGameJoined(onlineGameListItem);
				
			} else {
				OnlineGameStarted(onlineGameListItem);
			}
		}
		
		/// <summary>
		/// Prepares the references.
		/// </summary>
		private void PrepareReferences()
		{
			// These paths must exist in the prefab. Find returns null otherwise, and the chained
			// call throws.
			ScrollableAreaComponent = gameObject.transform.Find ("GameList").GetComponent<ScrollableAreaComponent>();
			
			List = gameObject.transform.Find ("GameList/List").gameObject;
			OnlinePlayerNoGamesText = gameObject.transform.Find ("GameList/NoGamesText").gameObject;
			OnlinePlayerFetchingGamesText = gameObject.transform.Find ("GameList/FetchingGamesText").gameObject;
		}
		
		/// <summary>
		/// Destroys the online player games list.
		/// </summary>
		private void DestroyOnlineGameList()
		{
			// Destroy is deferred to the end of the frame, so iterating the transform while
			// destroying is fine. Every child must carry OnlineGameListItemController, or
			// GetComponent returns null and the unsubscribe throws.
			foreach (Transform child in List.transform) {
				child.gameObject.GetComponent<OnlineGameListItemController>().OnlineGameListItemClicked -= OnOnlineGameListItemClicked;
				GameObject.Destroy (child.gameObject);
			}
		}
		
		/// <summary>
		/// Creates the online player games list.
		/// </summary>
		/// <param name="playerGames">Player Games.</param>
		private void CreateOnlineGameList(List<OnlineGame> playerGames)
		{
			// For 3 games: totalYlength = 3 * 220 = 660 and offsetY = 330 - 110 = 220. The items
			// land at 220, 0 and -220, centred on 0.
			float totalYlength 	= playerGames.Count*Mathf.Abs(OnlineGameListYOffset);
			float offsetY 			= totalYlength/2f - Mathf.Abs(OnlineGameListYOffset/2f);
			
			for (int i = 0; i < playerGames.Count; i++)
			{
				OnlineGame game = playerGames[i];
				
				GameObject go = (GameObject)Instantiate(OnlineGameListItemPrefab);
				go.name = "OnlineGameListItem_" + i;
				// Assigning transform.parent keeps the world transform, so local scale and
				// position are reset afterwards.
				go.transform.parent 			= List.transform;
				go.transform.localScale 		= Vector3.one;
				go.transform.localPosition 	= new Vector3 (0f, offsetY , 0f);
				
				go.GetComponent<OnlineGameListItemController>().Game = game;
				// This subscription is removed again in DestroyOnlineGameList.
				go.GetComponent<OnlineGameListItemController>().OnlineGameListItemClicked += OnOnlineGameListItemClicked;
				
				offsetY += OnlineGameListYOffset;
			}
			
			// Content length matches the stacked height, e.g. 660 for 3 games.
			ScrollableAreaComponent.ContentLength = new Vector2 (ScrollableAreaComponent.ContentLength.x, Mathf.Abs(totalYlength));
			ScrollableAreaComponent.Value = new Vector2(ScrollableAreaComponent.Value.x, -0.5f); 
		}
		
		/// <summary>
		/// Enables the delete mode.
		/// </summary>
		private void EnableDeleteMode()
		{
			// Only items that exist now get the highlight. Items created later start
			// unhighlighted, because the Game setter clears it.
			foreach (OnlineGameListItemController onlineGameListItemController in List.GetComponentsInChildren<OnlineGameListItemController>()) {
				onlineGameListItemController.EnableDeleteMode();
			}
		}
		
		/// <summary>
		/// Disables the delete mode.
		/// </summary>
		private void DisableDeleteMode()
		{
			foreach (OnlineGameListItemController onlineGameListItemController in List.GetComponentsInChildren<OnlineGameListItemController>()) {
				onlineGameListItemController.DisableDeleteMode();
			}
		}
		
		#endregion
	}
}
