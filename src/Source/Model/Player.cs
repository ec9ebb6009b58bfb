using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace BrassInternals {
	/// <summary>
	/// A player: cash, victory points, income track, link tokens, hand of cards and the tiles still to be built.
	/// </summary>
	[Serializable]
	public class Player {
		public const int HandSize = 8;
		public const int StartingCash = 30;
		public const int StartingIncomeTrackPosition = 10;
		public const int StartingConnectionTokens = 14;
		public const int MaxIncomeTrackPosition = 99;

		int cash;
		int cashSpent;
		int vp;
		int incomeTrackPosition;

		public Player() {
			Cards = new List<Card>();
			cottonMills = new Stack<Building>();
			coalMines = new Stack<Building>();
			ironWorks = new Stack<Building>();
			ports = new Stack<Building>();
			shipyards = new Stack<Building>();
		}

		public Player(string color) : this() {
			Color = color;
			cash = StartingCash;
			incomeTrackPosition = StartingIncomeTrackPosition;
			ConnectionTokens = StartingConnectionTokens;
			foreach (Type t in GameLogic.IndustryTypes) {
				Stack<Building> stack = GetStack(t);
				for (int level = GameLogic.GetLastTechLevel(t); level >= 0; level--) {
					for (int i = GameLogic.GetTotalNumberOfIndustriesOnTechLevel(t, level) - 1; i >= 0; i--) {
						stack.Push(CreateBuilding(t, level, this, i));
					}
				}
			}
		}

		public string Color { get; set; }

		public int Cash {
			get {
				return cash;
			}
			set {
				int amount = value - cash;
				cash = value;
				if (amount != 0) {
					GameStateEvents.OnPlayerCashChanged(this, amount);
				}
			}
		}

		/// <summary>
		/// Cash spent this round; it decides the turn order of the next round.
		/// </summary>
		public int CashSpent {
			get {
				return cashSpent;
			}
			set {
				int amount = value - cashSpent;
				cashSpent = value;
				if (amount != 0) {
					GameStateEvents.OnPlayerCashSpentChanged(this, amount);
				}
			}
		}

		public int VP {
			get {
				return vp;
			}
			set {
				int amount = value - vp;
				vp = value;
				if (amount != 0) {
					GameStateEvents.OnPlayerVPChanged(this, amount);
				}
			}
		}

		/// <summary>
		/// Position of the player's marker on the income track (0-99; position 10 is an income of 0).
		/// </summary>
		public int IncomeTrackPosition {
			get {
				return incomeTrackPosition;
			}
			set {
				int position = Math.Min(value, MaxIncomeTrackPosition);
				int amount = position - incomeTrackPosition;
				incomeTrackPosition = position;
				if (amount != 0) {
					GameStateEvents.OnPlayerIncomeTrackPositionChanged(this, amount);
				}
			}
		}

		public int Income {
			get {
				return GetIncome(incomeTrackPosition);
			}
		}

		public int ConnectionTokens { get; set; }

		/// <summary>
		/// Local games are played hot-seat: no player is controlled by an AI.
		/// </summary>
		[XmlIgnore]
		public object ControllingAI {
			get {
				return null;
			}
		}

		public List<Card> Cards { get; set; }

		// The tiles still to be built, lowest level on top
		[XmlIgnore]
		public Stack<Building> cottonMills;
		[XmlIgnore]
		public Stack<Building> coalMines;
		[XmlIgnore]
		public Stack<Building> ironWorks;
		[XmlIgnore]
		public Stack<Building> ports;
		[XmlIgnore]
		public Stack<Building> shipyards;

		/// <summary>
		/// The XML form of the tile stacks: the tiles of each stack from its top.
		/// </summary>
		public Building[] Tiles {
			get {
				return GameLogic.IndustryTypes.SelectMany(t => GetStack(t)).ToArray();
			}
			set {
				foreach (Type t in GameLogic.IndustryTypes) {
					GetStack(t).Clear();
				}
				for (int i = value.Length - 1; i >= 0; i--) {
					value[i].owner = this;
					GetStack(value[i].GetType()).Push(value[i]);
				}
			}
		}

		public Stack<Building> GetStack(Type buildingType) {
			if (buildingType == typeof(CottonMill)) return cottonMills;
			if (buildingType == typeof(CoalMine)) return coalMines;
			if (buildingType == typeof(IronWorks)) return ironWorks;
			if (buildingType == typeof(Port)) return ports;
			if (buildingType == typeof(Shipyard)) return shipyards;
			return null;
		}

		/// <summary>
		/// The next tile of a type to build; when none is left, a tile of the last level with instance -1.
		/// </summary>
		public Building GetTopBuilding(Type buildingType) {
			Stack<Building> stack = GetStack(buildingType);
			if (stack.Count > 0) {
				return stack.Peek();
			}
			return CreateBuilding(buildingType, GameLogic.GetLastTechLevel(buildingType), this, -1);
		}

		/// <summary>
		/// Income of a position on the income track.
		/// </summary>
		public static int GetIncome(int position) {
			if (position <= 10) return position - 10;
			if (position <= 30) return (position - 9) / 2;
			if (position <= 60) return 10 + (position - 28) / 3;
			return 20 + (position - 57) / 4;
		}

		/// <summary>
		/// The highest position on the income track that gives an income.
		/// </summary>
		public static int GetIncomeTrackPosition(int income) {
			int position = MaxIncomeTrackPosition;
			while (position > 0 && GetIncome(position) > income) {
				position--;
			}
			return position;
		}

		static Building CreateBuilding(Type buildingType, int techLvl, Player owner, int instance) {
			if (buildingType == typeof(CottonMill)) return CottonMill.Create(techLvl, owner, instance);
			if (buildingType == typeof(CoalMine)) return CoalMine.Create(techLvl, owner, instance);
			if (buildingType == typeof(IronWorks)) return IronWorks.Create(techLvl, owner, instance);
			if (buildingType == typeof(Port)) return Port.Create(techLvl, owner, instance);
			return Shipyard.Create(techLvl, owner, instance);
		}

		public override string ToString() {
			return Color;
		}
	}
}
