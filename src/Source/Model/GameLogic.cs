using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace BrassInternals {
	/// <summary>
	/// Starts a game and moves it on: turns, rounds and periods; finds the objects of the game.
	/// </summary>
	public static class GameLogic {
		public enum GameType {
			LOCAL_GAME,
			NETWORK_GAME
		}

		/// <summary>
		/// The board data file, a game state without players, beside the program.
		/// </summary>
		public const string BoardFileName = "Board.xml";

		static readonly string[] playerColors = { "Red", "Yellow", "Green", "Purple" };

		internal static readonly Type[] IndustryTypes = {
			typeof(CottonMill), typeof(CoalMine), typeof(IronWorks), typeof(Port), typeof(Shipyard)
		};

		// Tiles of each player on each level (from level 0)
		static readonly Dictionary<Type, int[]> industriesOnTechLevel = new Dictionary<Type, int[]> {
			{ typeof(CottonMill), new[] { 0, 3, 3, 3, 3 } },
			{ typeof(CoalMine), new[] { 0, 1, 2, 2, 2 } },
			{ typeof(IronWorks), new[] { 0, 1, 1, 1, 1 } },
			{ typeof(Port), new[] { 0, 2, 2, 2, 2 } },
			{ typeof(Shipyard), new[] { 1, 2, 2 } }
		};

		static readonly int[] distantMarketChanges = { 0, 0, -1, -1, -1, -2, -2, -2, -3, -3, -4, -4 };

		public static GameType TypeOfGame { get; set; }

		/// <summary>
		/// The server's game being played in a network game.
		/// </summary>
		public static OnlineGame OnlineGame { get; set; }

		/// <summary>
		/// Starts a game: reads the board, creates the players, the deck and the hands, and starts the first turn.
		/// </summary>
		public static void StartGame(int numberOfPlayers, int seed) {
			GameState gs;
			// The board's own buildings (the border ports) are read, not built: no observer hears of them.
			GameStateObserver[] observers = GameStateEvents.RemoveAllObservers();
			try {
				using (StreamReader reader = new StreamReader(Path.Combine(AppContext.BaseDirectory, BoardFileName))) {
					gs = (GameState)new XmlSerializer(typeof(GameState)).Deserialize(reader);
				}
			} finally {
				foreach (GameStateObserver observer in observers) {
					GameStateEvents.AddObserver(observer);
				}
			}
			gs.Seed = seed;
			gs.Players = new Player[numberOfPlayers];
			gs.TurnOrder = new int[numberOfPlayers];
			for (int i = 0; i < numberOfPlayers; i++) {
				gs.Players[i] = new Player(playerColors[i]);
				gs.TurnOrder[i] = i;
			}
			gs.Period = Periods.Canal;
			TypeOfGame = GameType.LOCAL_GAME;
			CreateDeck();
			foreach (Player p in gs.Players) {
				DealCards(p);
			}
			CreateDistantMarket();
			StartPlayerTurn();
		}

		/// <summary>
		/// Gives the building slots of a game state just read their regions and UnityIDs.
		/// </summary>
		internal static void InitBoard() {
			foreach (Region r in GameState.Instance.Regions) {
				for (int i = 0; i < r.Slots.Length; i++) {
					r.Slots[i].Init(r, i);
				}
			}
		}

		public static Player CurrentPlayer() {
			GameState gs = GameState.Instance;
			return gs.Players[gs.TurnOrder[gs.TurnOrderPosition]];
		}

		/// <summary>
		/// Ends the current player's turn: the player draws back to a full hand, and the next player starts;
		/// after the last player of the round the round ends, and after the last round the period.
		/// </summary>
		public static void EndPlayerTurn() {
			GameState gs = GameState.Instance;
			Player p = CurrentPlayer();
			GameStateEvents.OnPlayerTurnEnd(p, DealCards(p));
			gs.TurnOrderPosition++;
			if (gs.TurnOrderPosition == gs.Players.Length) {
				EndGameTurn();
			}
			if (gs.Period != Periods.Endgame) {
				StartPlayerTurn();
			}
		}

		static void StartPlayerTurn() {
			GameState gs = GameState.Instance;
			gs.Actions = gs.Period == Periods.Canal && gs.GameTurn == 0 ? 1 : 2;
			if (CurrentPlayer().Cash < 0 && GetBuildingsOwnedBy(CurrentPlayer()).Count > 0) {
				gs.ComplexActionInProgress = typeof(BankrupcySellBuildingAction);
			}
			GameStateEvents.OnPlayerTurnStart(CurrentPlayer());
		}

		static void EndGameTurn() {
			GameState gs = GameState.Instance;
			foreach (Player p in gs.Players) {
				p.Cash += p.Income;
				if (p.Cash < 0) {
					GameStateEvents.OnPlayerBankrupt(p);
				}
			}
			gs.TurnOrder = gs.TurnOrder.OrderBy(i => gs.Players[i].CashSpent).ToArray();
			foreach (Player p in gs.Players) {
				p.CashSpent = 0;
			}
			GameStateEvents.OnGameTurnEnd();
			gs.GameTurn++;
			gs.TurnOrderPosition = 0;
			if (gs.GameTurn == GetTotalNumberOfTurns(gs.Players.Length)) {
				EndGamePeriod();
			}
		}

		static void EndGamePeriod() {
			GameState gs = GameState.Instance;
			ScorePeriod();
			if (gs.Period == Periods.Canal) {
				foreach (Connection c in Connection.allConnections) {
					if (c.Owner != null) {
						c.Owner.ConnectionTokens++;
						c.Owner = null;
					}
				}
				foreach (Region r in gs.Regions) {
					foreach (BuildingSlot slot in r.Slots) {
						if (slot.Building != null && slot.Building.techLvl == 1) {
							slot.Building = null;
						}
					}
				}
				gs.Period = Periods.Rail;
				gs.GameTurn = 0;
				Connection.UpdateCurrentRoutes();
				CreateDeck();
				foreach (Player p in gs.Players) {
					DealCards(p);
				}
			} else {
				gs.Period = Periods.Endgame;
				gs.Actions = 0;
				foreach (Player p in gs.Players) {
					int vp = p.Cash / 10;
					p.VP += vp;
					GameStateEvents.OnPlayerVPCashChanged(p, vp);
				}
			}
			GameStateEvents.OnGamePeriodEnd();
		}

		/// <summary>
		/// Each flipped building scores its VP for its owner; each link scores 1 VP for its owner
		/// for every flipped building in the two regions it joins.
		/// </summary>
		static void ScorePeriod() {
			foreach (Region r in GameState.Instance.Regions) {
				foreach (BuildingSlot slot in r.Slots) {
					Building b = slot.Building;
					if (b != null && b.flipped && b.owner != null) {
						b.owner.VP += b.VP;
						GameStateEvents.OnPlayerVPIndustryChanged(b.owner, b.VP, b);
					}
				}
			}
			foreach (Connection c in Connection.allConnections) {
				if (c.Owner != null) {
					int vp = CountFlippedBuildings(c.R1) + CountFlippedBuildings(c.R2);
					c.Owner.VP += vp;
					GameStateEvents.OnPlayerVPConnectionChanged(c.Owner, vp, c);
				}
			}
		}

		static int CountFlippedBuildings(Region r) {
			return r.Slots.Count(slot => slot.Building != null && slot.Building.flipped);
		}

		/// <summary>
		/// A new deck for the period: region cards for the towns and building cards for the industries,
		/// in turn, as many as the period's actions play, shuffled with the game's seed.
		/// </summary>
		static void CreateDeck() {
			GameState gs = GameState.Instance;
			int players = gs.Players.Length;
			int size = players * 2 * GetTotalNumberOfTurns(players) - (gs.Period == Periods.Canal ? players : 0);
			List<Region> towns = gs.Regions.Where(r => !(r is BorderRegion)).ToList();
			int kinds = towns.Count + IndustryTypes.Length;
			List<Card> deck = new List<Card>();
			for (int i = 0; i < size; i++) {
				int kind = i % kinds;
				int instance = i / kinds;
				deck.Add(kind < towns.Count
					? (Card)new RegionCard(towns[kind], instance)
					: new BuildingCard(IndustryTypes[kind - towns.Count], instance));
			}
			Shuffle(deck, new Random(gs.Seed + (int)gs.Period));
			gs.Deck = deck;
		}

		/// <summary>
		/// The distant market's pile of cards, shuffled with the game's seed, and its marker at the start of the track.
		/// </summary>
		static void CreateDistantMarket() {
			GameState gs = GameState.Instance;
			List<DistantMarketCard> cards = distantMarketChanges.Select(change => new DistantMarketCard(change)).ToList();
			Shuffle(cards, new Random(gs.Seed));
			gs.DistantMarketCards = cards;
			gs.DistantMarketPosition = 0;
		}

		static void Shuffle<T>(List<T> list, Random random) {
			for (int i = list.Count - 1; i > 0; i--) {
				int j = random.Next(i + 1);
				T item = list[i];
				list[i] = list[j];
				list[j] = item;
			}
		}

		/// <summary>
		/// The player draws back to a full hand while the deck lasts; returns the number of cards dealt.
		/// </summary>
		static int DealCards(Player p) {
			List<Card> deck = GameState.Instance.Deck;
			int dealt = 0;
			while (p.Cards.Count < Player.HandSize && deck.Count > 0) {
				p.Cards.Add(deck[0]);
				deck.RemoveAt(0);
				dealt++;
			}
			return dealt;
		}

		/// <summary>
		/// A card in a player's hand or in the deck; null or an empty id gives null.
		/// </summary>
		public static Card GetCard(string unityId) {
			if (string.IsNullOrEmpty(unityId)) {
				return null;
			}
			GameState gs = GameState.Instance;
			foreach (Card c in gs.Players.SelectMany(p => p.Cards).Concat(gs.Deck)) {
				if (c.UnityID == unityId) {
					return c;
				}
			}
			return null;
		}

		/// <summary>
		/// A building on the board or in a player's stacks.
		/// </summary>
		public static Building GetBuilding(string unityId) {
			if (string.IsNullOrEmpty(unityId)) {
				return null;
			}
			foreach (BuildingSlot slot in GetBuildingSlots()) {
				if (slot.Building != null && slot.Building.UnityID == unityId) {
					return slot.Building;
				}
			}
			foreach (Player p in GameState.Instance.Players) {
				foreach (Type t in IndustryTypes) {
					foreach (Building b in p.GetStack(t)) {
						if (b.UnityID == unityId) {
							return b;
						}
					}
				}
			}
			return null;
		}

		public static BuildingSlot GetBuildingSlot(string unityId) {
			return GetBuildingSlots().FirstOrDefault(slot => slot.UnityID == unityId);
		}

		/// <summary>
		/// The buildings on the board owned by a player.
		/// </summary>
		public static List<Building> GetBuildingsOwnedBy(Player player) {
			return GetBuildingSlots().Where(slot => slot.Building != null && slot.Building.owner == player)
				.Select(slot => slot.Building).ToList();
		}

		static IEnumerable<BuildingSlot> GetBuildingSlots() {
			return GameState.Instance.Regions.SelectMany(r => r.Slots);
		}

		/// <summary>
		/// How many tiles of a type and level each player has at the start.
		/// </summary>
		public static int GetTotalNumberOfIndustriesOnTechLevel(Type buildingType, int techLvl) {
			int[] levels = industriesOnTechLevel[buildingType];
			return techLvl >= 0 && techLvl < levels.Length ? levels[techLvl] : 0;
		}

		internal static int GetLastTechLevel(Type buildingType) {
			return industriesOnTechLevel[buildingType].Length - 1;
		}

		/// <summary>
		/// Rounds in each period.
		/// </summary>
		public static int GetTotalNumberOfTurns(int numberOfPlayers) {
			switch (numberOfPlayers) {
			case 2: return 10;
			case 3: return 9;
			default: return 8;
			}
		}

		/// <summary>
		/// The network player of a player: the network game's players sit in the order of the game's players.
		/// </summary>
		public static BrassNetworkPlayer GetBrassNetworkPlayer(BrassNetworkPlayer[] players, Player player) {
			return players[Array.IndexOf(GameState.Instance.Players, player)];
		}

		public static Player[] GetPlayersInWinningOrder() {
			return GameState.Instance.Players.OrderByDescending(p => p.VP).ToArray();
		}

		public static Player[] GetPlayersInMoneyOrder() {
			return GameState.Instance.Players.OrderByDescending(p => p.Cash).ToArray();
		}

		public static Player[] GetPlayersInIncomeOrder() {
			return GameState.Instance.Players.OrderByDescending(p => p.IncomeTrackPosition).ToArray();
		}
	}
}
