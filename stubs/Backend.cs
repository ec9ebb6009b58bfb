// Stand-in for the game's server (BrassBackend and the data it sends: OnlineGame, OnlineGameState,
// BrassNetworkPlayer): there is no server here, so this keeps in memory what the server keeps, the
// accounts, the logged player, and the games with their players and stored actions. Like data sent
// over the network, every game it gives is a copy: a client's changes do not reach the server.
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrassInternals
{
	public enum OnlineGameState
	{
		GAME_STATE_CREATED,
		GAME_STATE_ACTIVE,
		GAME_STATE_FINISHED
	}

	/// <summary>
	/// A player of the server: an account's id, name and record.
	/// </summary>
	public class BrassNetworkPlayer
	{
		public int PlayerId { get; set; }

		public string PlayerName { get; set; }

		public int GamesWon { get; set; }

		public int GamesLost { get; set; }

		public int GamesWithdrawn { get; set; }
	}

	/// <summary>
	/// A game on the server, as a client sees it.
	/// </summary>
	public class OnlineGame
	{
		public int Id { get; set; }

		public string GameName { get; set; }

		public int NumberOfPlayers { get; set; }

		/// <summary>
		/// Hours a player has for a turn.
		/// </summary>
		public int Duration { get; set; }

		public bool IsPrivate { get; set; }

		public int Seed { get; set; }

		public OnlineGameState State { get; set; }

		/// <summary>
		/// The period being played, as its number (0 the canal period).
		/// </summary>
		public int Era { get; set; }

		public int RoundsTillEraOver { get; set; }

		/// <summary>
		/// The players in their seat order, the order of the game's players.
		/// </summary>
		public BrassNetworkPlayer[] Players { get; set; }

		public BrassNetworkPlayer CurrentPlayer { get; set; }

		/// <summary>
		/// The logged player among the players; null if they are not one of them.
		/// </summary>
		public BrassNetworkPlayer LoggedPlayer { get; set; }

		/// <summary>
		/// The actions played, in their order, each as the client sent it.
		/// </summary>
		public List<string> Actions { get; set; }

		internal List<int> leftBy = new List<int>();

		internal OnlineGame Copy(BrassNetworkPlayer loggedPlayer)
		{
			var copy = (OnlineGame)this.MemberwiseClone();
			copy.Players = (BrassNetworkPlayer[])this.Players.Clone();
			copy.Actions = new List<string>(this.Actions);
			copy.leftBy = new List<int>(this.leftBy);
			copy.LoggedPlayer = this.Players.FirstOrDefault(p => p == loggedPlayer);
			return copy;
		}
	}

	/// <summary>
	/// The game's server: log in, then list, create, join and leave games and store their actions.
	/// </summary>
	public class BrassBackend
	{
		class Account
		{
			public string Password;
			public BrassNetworkPlayer Player;
		}

		readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
		readonly List<OnlineGame> games = new List<OnlineGame>();
		readonly Random random = new Random();
		int lastPlayerId;
		int lastGameId;
		int savedPlayerId;

		public static BrassBackend Instance { get; } = new BrassBackend();

		/// <summary>
		/// The logged player; null when nobody is logged in.
		/// </summary>
		public BrassNetworkPlayer LoggedPlayerInfo { get; private set; }

		/// <summary>
		/// Logs in: an email not known yet registers with that password; a known one needs its password.
		/// </summary>
		public bool Login(string email, string password)
		{
			this.LoggedPlayerInfo = null;
			if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password))
			{
				return false;
			}
			Account account;
			if (!this.accounts.TryGetValue(email, out account))
			{
				account = new Account { Password = password, Player = new BrassNetworkPlayer { PlayerId = ++this.lastPlayerId, PlayerName = email.Split('@')[0] } };
				this.accounts[email] = account;
			}
			else if (account.Password != password)
			{
				return false;
			}
			this.LoggedPlayerInfo = account.Player;
			this.savedPlayerId = account.Player.PlayerId;
			return true;
		}

		/// <summary>
		/// The id of the player who last logged in on this device; 0 if none has.
		/// </summary>
		public int GetSavedPlayerId()
		{
			return this.savedPlayerId;
		}

		/// <summary>
		/// The games of the logged player, but those they left.
		/// </summary>
		public List<OnlineGame> GetPlayerGames()
		{
			return this.games.Where(g => this.IsPlayerOf(g) && !g.leftBy.Contains(this.LoggedPlayerInfo.PlayerId)).Select(this.Copy).ToList();
		}

		/// <summary>
		/// The public games waiting for players that the logged player may join.
		/// </summary>
		public List<OnlineGame> GetOpenGames()
		{
			return this.games.Where(g => g.State == OnlineGameState.GAME_STATE_CREATED && !g.IsPrivate && !this.IsPlayerOf(g)).Select(this.Copy).ToList();
		}

		/// <summary>
		/// The game as it is now on the server; null if there is none with that id.
		/// </summary>
		public OnlineGame GetGame(int gameId)
		{
			OnlineGame game = this.Find(gameId);
			return game == null ? null : this.Copy(game);
		}

		/// <summary>
		/// Creates a game, with a seed of its own, whose first player is the logged player.
		/// </summary>
		public OnlineGame CreateGame(string gameName, int numberOfPlayers, int duration, bool isPrivate, int roundsTillEraOver)
		{
			if (this.LoggedPlayerInfo == null || numberOfPlayers < 2 || numberOfPlayers > 4)
			{
				return null;
			}
			var game = new OnlineGame
			{
				Id = ++this.lastGameId,
				GameName = gameName,
				NumberOfPlayers = numberOfPlayers,
				Duration = duration,
				IsPrivate = isPrivate,
				Seed = this.random.Next(),
				State = OnlineGameState.GAME_STATE_CREATED,
				RoundsTillEraOver = roundsTillEraOver,
				Players = new[] { this.LoggedPlayerInfo },
				Actions = new List<string>()
			};
			this.games.Add(game);
			return this.Copy(game);
		}

		/// <summary>
		/// The logged player joins an open game; the game starts when its last seat is taken.
		/// </summary>
		public bool JoinGame(int gameId)
		{
			OnlineGame game = this.Find(gameId);
			if (game == null || this.LoggedPlayerInfo == null || this.IsPlayerOf(game) || game.State != OnlineGameState.GAME_STATE_CREATED)
			{
				return false;
			}
			game.Players = game.Players.Concat(new[] { this.LoggedPlayerInfo }).ToArray();
			if (game.Players.Length == game.NumberOfPlayers)
			{
				game.State = OnlineGameState.GAME_STATE_ACTIVE;
				game.CurrentPlayer = game.Players[0];
			}
			return true;
		}

		/// <summary>
		/// The logged player leaves a game: a waiting game loses the player (and goes when nobody is
		/// left), a game being played ends and counts as withdrawn for them.
		/// </summary>
		public bool LeaveGame(int gameId)
		{
			OnlineGame game = this.Find(gameId);
			if (game == null || !this.IsPlayerOf(game) || game.leftBy.Contains(this.LoggedPlayerInfo.PlayerId))
			{
				return false;
			}
			if (game.State == OnlineGameState.GAME_STATE_CREATED)
			{
				game.Players = game.Players.Where(p => p != this.LoggedPlayerInfo).ToArray();
				if (game.Players.Length == 0)
				{
					this.games.Remove(game);
				}
				return true;
			}
			if (game.State == OnlineGameState.GAME_STATE_ACTIVE)
			{
				game.State = OnlineGameState.GAME_STATE_FINISHED;
				this.LoggedPlayerInfo.GamesWithdrawn++;
			}
			game.leftBy.Add(this.LoggedPlayerInfo.PlayerId);
			return true;
		}

		/// <summary>
		/// Stores an action of the logged player, whose turn it must be, with the game's progress after it.
		/// </summary>
		public bool StoreAction(int gameId, string action, int currentPlayerId, int era, int roundsTillEraOver)
		{
			OnlineGame game = this.Find(gameId);
			if (game == null || game.State != OnlineGameState.GAME_STATE_ACTIVE || this.LoggedPlayerInfo == null
				|| game.CurrentPlayer != this.LoggedPlayerInfo || !game.Players.Any(p => p.PlayerId == currentPlayerId))
			{
				return false;
			}
			game.Actions.Add(action);
			game.CurrentPlayer = game.Players.First(p => p.PlayerId == currentPlayerId);
			game.Era = era;
			game.RoundsTillEraOver = roundsTillEraOver;
			return true;
		}

		/// <summary>
		/// Forgets every account and game, as a new server.
		/// </summary>
		public void Clear()
		{
			this.accounts.Clear();
			this.games.Clear();
			this.LoggedPlayerInfo = null;
			this.lastPlayerId = 0;
			this.lastGameId = 0;
			this.savedPlayerId = 0;
		}

		OnlineGame Find(int gameId)
		{
			return this.games.FirstOrDefault(g => g.Id == gameId);
		}

		bool IsPlayerOf(OnlineGame game)
		{
			return this.LoggedPlayerInfo != null && game.Players.Contains(this.LoggedPlayerInfo);
		}

		OnlineGame Copy(OnlineGame game)
		{
			return game.Copy(this.LoggedPlayerInfo);
		}
	}
}
