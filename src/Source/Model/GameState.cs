using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BrassInternals {
	/// <summary>
	/// The whole state of a game: the board, the players, the period, the turn, the markets and the deck.
	/// It is read and written with XmlSerializer; the board data file is a game state without players.
	/// </summary>
	[Serializable]
	public class GameState {
		/// <summary>
		/// Spaces of the coal and of the iron market track.
		/// </summary>
		public const int MarketSize = 8;

		/// <summary>
		/// Spaces of the distant cotton market track; the income bonus of a position is DistantMarketSize - 1 - position.
		/// </summary>
		public const int DistantMarketSize = 4;

		int actions;
		int coalDemand;
		int ironDemand;
		Region[] regions;

		public GameState() {
			Instance = this;
			Connection.allConnections = new List<Connection>();
			Players = new Player[0];
			Deck = new List<Card>();
			DistantMarketCards = new List<DistantMarketCard>();
			ActionsExecuted = new List<Action>();
		}

		public static GameState Instance { get; private set; }

		/// <summary>
		/// Read before the regions: the owners of buildings and connections are found among them.
		/// </summary>
		public Player[] Players { get; set; }

		/// <summary>
		/// Once read, the building slots are given their regions and UnityIDs.
		/// </summary>
		public Region[] Regions {
			get {
				return regions;
			}
			set {
				regions = value;
				GameLogic.InitBoard();
			}
		}

		/// <summary>
		/// Read before the connections: the current routes are those of the period.
		/// </summary>
		public Periods Period { get; set; }

		/// <summary>
		/// Connections add themselves to the list of all connections as they are read (Connection.ReadXml);
		/// once they are read, the routes are made.
		/// </summary>
		public Connection[] Connections {
			get {
				return Connection.allConnections.ToArray();
			}
			set {
				Connection.InitRoutes();
				if (Period == Periods.Rail) {
					Connection.UpdateCurrentRoutes();
				}
			}
		}

		public int Seed { get; set; }

		/// <summary>
		/// The round of the period, from 0.
		/// </summary>
		public int GameTurn { get; set; }

		/// <summary>
		/// Indices into Players in the order they play this round.
		/// </summary>
		public int[] TurnOrder { get; set; }

		/// <summary>
		/// Position in TurnOrder of the player whose turn it is.
		/// </summary>
		public int TurnOrderPosition { get; set; }

		/// <summary>
		/// Actions left to the current player this turn.
		/// </summary>
		public int Actions {
			get {
				return actions;
			}
			set {
				bool changed = actions != value;
				actions = value;
				if (changed) {
					GameStateEvents.OnActionsChanged();
				}
			}
		}

		[XmlIgnore]
		public List<Action> ActionsExecuted { get; private set; }

		/// <summary>
		/// The type of the complex action under way (develop twice, two rail links, a chain of sales, a bankruptcy sale), or null.
		/// </summary>
		[XmlIgnore]
		public Type ComplexActionInProgress { get; set; }

		/// <summary>
		/// The XML form of ComplexActionInProgress: the name of the type, in the namespace BrassInternals.
		/// </summary>
		[XmlElement("ComplexActionInProgress")]
		public string ComplexActionInProgressName {
			get {
				return ComplexActionInProgress != null ? ComplexActionInProgress.Name : null;
			}
			set {
				ComplexActionInProgress = Type.GetType("BrassInternals." + value);
			}
		}

		/// <summary>
		/// Empty spaces of the coal market track.
		/// </summary>
		public int CoalDemand {
			get {
				return coalDemand;
			}
			set {
				int demand = Math.Max(0, Math.Min(value, MarketSize));
				int amount = demand - coalDemand;
				coalDemand = demand;
				if (amount != 0) {
					GameStateEvents.OnCoalDemandChanged(amount);
				}
			}
		}

		/// <summary>
		/// Empty spaces of the iron market track.
		/// </summary>
		public int IronDemand {
			get {
				return ironDemand;
			}
			set {
				int demand = Math.Max(0, Math.Min(value, MarketSize));
				int amount = demand - ironDemand;
				ironDemand = demand;
				if (amount != 0) {
					GameStateEvents.OnIronDemandChanged(amount);
				}
			}
		}

		/// <summary>
		/// Price of the next coal cube bought from the market.
		/// </summary>
		public int CoalPrice {
			get {
				return coalDemand / 2 + 1;
			}
		}

		/// <summary>
		/// Price of the next iron cube bought from the market.
		/// </summary>
		public int IronPrice {
			get {
				return ironDemand / 2 + 1;
			}
		}

		/// <summary>
		/// The cards still to be dealt; the next card is the first.
		/// </summary>
		public List<Card> Deck { get; set; }

		/// <summary>
		/// The distant market cards still to be drawn; the next card is the first.
		/// </summary>
		public List<DistantMarketCard> DistantMarketCards { get; set; }

		/// <summary>
		/// Position of the cotton demand marker on the distant market track, from 0 (bonus 3); a card moves it
		/// -change spaces towards the lower bonuses; past the track's end the distant market is closed.
		/// </summary>
		public int DistantMarketPosition { get; set; }

		public Region GetRegion(string name) {
			foreach (Region r in Regions) {
				if (r.Name == name) {
					return r;
				}
			}
			return null;
		}

		/// <summary>
		/// Any card, building, building slot or region by its UnityID; "null" gives null.
		/// </summary>
		public static IUnityObject FindObject(string unityId) {
			if (unityId == null || unityId == "null") {
				return null;
			}
			return (IUnityObject)GameLogic.GetCard(unityId)
				?? (IUnityObject)GameLogic.GetBuilding(unityId)
				?? (IUnityObject)GameLogic.GetBuildingSlot(unityId)
				?? Instance.GetRegion(unityId);
		}
	}
}
