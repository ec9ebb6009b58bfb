/*
 * Fills one online-game row from an OnlineGame and reports clicks on it. Awake caches the row's
 * child widgets by path, so Game must be assigned only after Awake has run. The Game setter then
 * writes the name, player count, duration, era, progress, private marker and turn order in one
 * pass, and turns the delete highlight off. Delete highlighting is switched from outside through
 * EnableDeleteMode and DisableDeleteMode, and a click raises OnlineGameListItemClicked with this
 * row's GameObject.
 */
using UnityEngine;


using BrassInternals;
using System.Globalization;

namespace DalraRel {
	public class OnlineGameListItemController : MonoBehaviour {
		public delegate void OnlineGameListItemClickedHandler(UnityEngine.GameObject onlineGameListItem);
		
		/// <summary>
		/// Starts with an empty handler, so raising the event needs no null check even when nothing
		/// has subscribed.
		/// </summary>
		public event OnlineGameListItemClickedHandler OnlineGameListItemClicked = (onlineGameListItem) => { };
		
		private TurnOrderController TurnOrderController;
		private GameObject DeleteHighlight;
		private tk2dTextMesh GameNameText;
		private tk2dTextMesh GameTotalPlayersText;
		private tk2dTextMesh GameDurationText;
		private tk2dTextMesh GameEraText;
		private tk2dTextMesh GameProgressText;
		private GameObject GamePrivate;
		private GameObject TurnOrderText;
		
		private OnlineGame game;
		
		#region Unity Methods

		private void Awake()
		{
			PrepareReferences();
		}
		
		#endregion
		
		#region Public Methods
		
		/// <summary>
		/// Gets or sets the related online player game.
		/// </summary>
		/// <value>The game.</value>
		public OnlineGame Game
		{
			get { return game; }
			set 
			{ 
				// Stored first because the name line below reads game rather than value.
				game = value;
				
				GameTotalPlayersText.text = UIHelper.GetTotalPlayersText(value.NumberOfPlayers);
				GameDurationText.text = UIHelper.GetOnlineGameDurationText(value.Duration);
				
				this.GameNameText.text = game.GameName;
				
				// Only the three listed states change the era and progress texts; any other state
				// leaves whatever text the row showed before.
				if(value.State == OnlineGameState.GAME_STATE_CREATED)
				{
					this.GameEraText.text = string.Empty;
					this.GameProgressText.text = Language.Get("ONLINE_GAME_LIST_ITEM_WAITING_FOR_PLAYERS_TEXT", "MainMenu");
					
				} else if (value.State == OnlineGameState.GAME_STATE_ACTIVE) {
					int totalRounds  = GameLogic.GetTotalNumberOfTurns(value.Players.Length);
					// Rounds played so far in the era: for example, 10 total turns with 3 rounds
					// left gives 7, passed with 10 as the two arguments of the localized progress
					// format.
					int currentRound = totalRounds - value.RoundsTillEraOver;
					
					this.GameEraText.text = UIHelper.GetEraText(value.Era);
					this.GameProgressText.text = string.Format(CultureInfo.InvariantCulture, Language.Get("ONLINE_GAME_LIST_ITEM_PROGRESS_TEXT", "MainMenu"), currentRound, totalRounds);
				
				} else if (value.State == OnlineGameState.GAME_STATE_FINISHED) {
					this.GameEraText.text = string.Empty;
					this.GameProgressText.text = Language.Get("ONLINE_GAME_LIST_ITEM_GAME_FINISHED_TEXT", "MainMenu");
				}
				
				BrassBackend brassBackend = BrassBackend.Instance;
				int savedPlayerId = brassBackend.GetSavedPlayerId();
				
				// Looks up the local player by the saved ID; if no player matches, player stays
				// null and that null is passed to the turn-order display.
				BrassNetworkPlayer player = null;
				foreach(BrassNetworkPlayer p in value.Players) {
					if(p.PlayerId == savedPlayerId) {
						player = p;
						break;
					}
				}	
				
				GamePrivate.SetActive(value.IsPrivate);
				
				this.TurnOrderController.UpdateTurnOrderForNetworkGame(value.Players, value.CurrentPlayer, player);
				// Every assignment clears the delete highlight, so a row refilled while the list
				// is in delete mode shows no highlight until EnableDeleteMode is called again.
				DisableDeleteMode();
			}
		}
		
		#region Delete Mode		

		/// <summary>
		/// Enables the delete mode.
		/// </summary>
		public void EnableDeleteMode()
		{
			this.DeleteHighlight.SetActive(true);
		}
		
		/// <summary>
		/// Disables the delete mode.
		/// </summary>
		public void DisableDeleteMode()
		{
			this.DeleteHighlight.SetActive(false);
		}
		
		/// <summary>
		/// Deletes the game.
		/// </summary>
		public void DeleteGame()
		{
		}
		
		#endregion
		
		#endregion
		
		#region Private Methods
		
		/// <summary>
		/// On game item clicked.
		/// </summary>
		private void OnGameItemClicked()
		{
			Log.Debug("OnGameItemClicked()");
			
			// Passes this row's own GameObject so the receiver can tell which row was clicked and
			// read its Game.
			OnlineGameListItemClicked(gameObject);
		}

		/// <summary>
		/// Prepares the references.
		/// </summary>
		private void PrepareReferences() 
		{
			// Paths are relative to this row's root; if a child is missing, Find returns null and
			// the GetComponent or gameObject access on it throws.
			this.TurnOrderController = gameObject.transform.Find("Button/TurnOrder").GetComponent<TurnOrderController>();
		
			this.DeleteHighlight = gameObject.transform.Find("Button/DeleteHighlight").gameObject;

			this.GameNameText = gameObject.transform.Find("Button/GameNameText").GetComponent<tk2dTextMesh>();
			this.GameTotalPlayersText = gameObject.transform.Find("Button/GameTotalPlayersText").GetComponent<tk2dTextMesh>();
			this.GameDurationText = gameObject.transform.Find("Button/GameDurationText").GetComponent<tk2dTextMesh>();
			this.GameEraText = gameObject.transform.Find("Button/GameEraText").GetComponent<tk2dTextMesh>();
			this.GameProgressText = gameObject.transform.Find("Button/GameProgressText").GetComponent<tk2dTextMesh>();
			this.GamePrivate = gameObject.transform.Find("Button/GamePrivate").gameObject;
		}
		
		#endregion
	}
}
