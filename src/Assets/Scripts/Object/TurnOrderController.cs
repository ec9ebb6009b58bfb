using UnityEngine;
using BrassInternals;

namespace DalraRel
{
	/// <summary>
	/// The players of a game in their order: one name for each seat, the current player's in green,
	/// the local player's marked.
	/// </summary>
	public class TurnOrderController : MonoBehaviour
	{
		private const int MaxPlayers = 4;

		private tk2dTextMesh[] PlayerTexts;

		#region Unity Methods

		private void Awake()
		{
			PrepareReferences();
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Shows the players of an online game.
		/// </summary>
		/// <param name="players">The players in their seat order.</param>
		/// <param name="currentPlayer">The player whose turn it is; null before the game starts.</param>
		/// <param name="localPlayer">The logged player; null if not one of the players.</param>
		public void UpdateTurnOrderForNetworkGame(BrassNetworkPlayer[] players, BrassNetworkPlayer currentPlayer, BrassNetworkPlayer localPlayer)
		{
			for (int i = 0; i < MaxPlayers; i++)
			{
				tk2dTextMesh playerText = this.PlayerTexts[i];
				playerText.gameObject.SetActive(i < players.Length);

				if (i < players.Length)
				{
					BrassNetworkPlayer player = players[i];
					bool isLocal = localPlayer != null && player.PlayerId == localPlayer.PlayerId;
					bool isCurrent = currentPlayer != null && player.PlayerId == currentPlayer.PlayerId;

					playerText.text = isLocal ? string.Format(Language.Get("TURN_ORDER_LOCAL_PLAYER", "MainMenu"), player.PlayerName) : player.PlayerName;
					playerText.color = isCurrent ? GameUIProperties.GreenTextColor : GameUIProperties.NormalColor;
					playerText.Commit();
				}
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Prepares the references: the texts Player0 to Player3.
		/// </summary>
		private void PrepareReferences()
		{
			this.PlayerTexts = new tk2dTextMesh[MaxPlayers];
			for (int i = 0; i < MaxPlayers; i++)
			{
				this.PlayerTexts[i] = gameObject.transform.Find("Player" + i).GetComponent<tk2dTextMesh>();
			}
		}

		#endregion
	}
}
