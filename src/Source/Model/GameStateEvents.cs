/*
 * Forwards each change of the game state to the registered observers, one method per kind of
 * change, and each On method calls the matching GameStateObserver method on every observer in
 * registration order. The list of observers and the two action flags are static, so they are
 * shared by every caller in the program. Between OnActionStarted and OnActionFinished,
 * ActionsChanged notifications are held back and sent once after the observers have been told that
 * the action finished. The ActionFinished event is raised last of all.
 */
using System.Collections.Generic;

namespace BrassInternals {
	/// <summary>
	/// Tells every registered GameStateObserver of a change of the game state.
	/// </summary>
	public static class GameStateEvents {
		/// <summary>
		/// The signature of the handlers of the ActionFinished event.
		/// </summary>
		public delegate void ActionFinishedHandler(Action action);

		/// <summary>
		/// Raised after every registered observer has been told that an action finished.
		/// </summary>
		public static event ActionFinishedHandler ActionFinished;

		/// <summary>
		/// The order of this list is the order in which observers are called.
		/// </summary>
		static readonly List<GameStateObserver> observers = new List<GameStateObserver>();

		// Between ActionStarted and ActionFinished; an ActionsChanged raised then is handed on after ActionFinished.
		static bool actionRunning;
		/// <summary>
		/// Set by OnActionsChanged while an action runs, and cleared and replayed by
		/// OnActionFinished; several changes during one action become a single ActionsChanged.
		/// </summary>
		static bool actionsChangedWhileRunning;

		public static void AddObserver(GameStateObserver observer) {
			// Without this check, an observer added twice would be called twice for every event.
			if (!observers.Contains(observer)) {
				observers.Add(observer);
			}
		}

		public static void RemoveObserver(GameStateObserver observer) {
			// Removing an observer that is not registered does nothing.
			observers.Remove(observer);
		}

		/// <summary>
		/// Unregisters every observer; returns them, to be registered again.
		/// </summary>
		internal static GameStateObserver[] RemoveAllObservers() {
			// The copy is taken before clearing so the caller can pass each observer back to
			// AddObserver.
			GameStateObserver[] removed = observers.ToArray();
			observers.Clear();
			return removed;
		}

		public static void OnPlayerCashChanged(Player p, int amount) {
			// Each loop runs over a copy of the list, so an observer that adds or removes
			// observers during the call does not break the loop; the change takes effect from the
			// next event. The amount is the difference passed by the Player setters, for example
			// cash going from 30 to 25 gives -5.
			foreach (GameStateObserver o in observers.ToArray()) {
				o.PlayerCashChanged(p, amount);
			}
		}

		public static void OnPlayerCashSpentChanged(Player p, int amount) {
			foreach (GameStateObserver o in observers.ToArray()) {
				o.PlayerCashSpentChanged(p, amount);
			}
		}

		public static void OnPlayerIncomeTrackPositionChanged(Player p, int amount) {
			foreach (GameStateObserver o in observers.ToArray()) {
				o.PlayerIncomeTrackPositionChanged(p, amount);
			}
		}

		public static void OnPlayerVPChanged(Player p, int amount) {
			foreach (GameStateObserver o in observers.ToArray()) {
				o.PlayerVPChanged(p, amount);
			}
		}

		public static void OnPlayerVPCashChanged(Player p, int amount) {
			foreach (GameStateObserver o in observers.ToArray()) {
				o.PlayerVPCashChanged(p, amount);
			}
		}

		public static void OnPlayerVPIndustryChanged(Player p, int amount, Building source) {
			foreach (GameStateObserver o in observers.ToArray()) {
				o.PlayerVPIndustryChanged(p, amount, source);
			}
		}

		public static void OnPlayerVPConnectionChanged(Player p, int amount, Connection source) {
			foreach (GameStateObserver o in observers.ToArray()) {
				o.PlayerVPConnectionChanged(p, amount, source);
			}
		}

		public static void OnPlayerBankrupt(Player p) {
			foreach (GameStateObserver o in observers.ToArray()) {
				o.PlayerBankrupt(p);
			}
		}

		public static void OnActionStarted(Action action) {
			// The flag is set before observers are told, so an ActionsChanged caused by an
			// observer's ActionStarted is also held back.
			actionRunning = true;
			foreach (GameStateObserver o in observers.ToArray()) {
				o.ActionStarted(action);
			}
		}

		public static void OnActionFinished(Action action) {
			foreach (GameStateObserver o in observers.ToArray()) {
				o.ActionFinished(action);
			}
			// The flag is cleared only after every observer has received ActionFinished, so they
			// see ActionFinished before the held-back ActionsChanged, which then passes the check
			// in OnActionsChanged.
			actionRunning = false;
			if (actionsChangedWhileRunning) {
				actionsChangedWhileRunning = false;
				OnActionsChanged();
			}
			// Raised after the held-back ActionsChanged; the null check covers the case where
			// nothing has subscribed.
			if (ActionFinished != null) {
				ActionFinished(action);
			}
		}

		public static void OnActionsChanged() {
			// For example, if GameState.Actions goes from 2 to 1 during an action, nothing is sent
			// now and one ActionsChanged follows ActionFinished; observers read the new count from
			// GameState.
			if (actionRunning) {
				actionsChangedWhileRunning = true;
				return;
			}
			foreach (GameStateObserver o in observers.ToArray()) {
				o.ActionsChanged();
			}
		}

		public static void OnPlayerTurnStart(Player p) {
			foreach (GameStateObserver o in observers.ToArray()) {
				o.PlayerTurnStart(p);
			}
		}

		public static void OnPlayerTurnEnd(Player p, int numberOfCardsDealt) {
			foreach (GameStateObserver o in observers.ToArray()) {
				o.PlayerTurnEnd(p, numberOfCardsDealt);
			}
		}

		public static void OnGameTurnEnd() {
			foreach (GameStateObserver o in observers.ToArray()) {
				o.GameTurnEnd();
			}
		}

		public static void OnGamePeriodEnd() {
			foreach (GameStateObserver o in observers.ToArray()) {
				o.GamePeriodEnd();
			}
		}

		/// <summary>
		/// The amount is the signed change after the GameState setter clamps demand to
		/// 0..MarketSize, so setting 9 when demand is already 8 sends nothing.
		/// </summary>
		public static void OnCoalDemandChanged(int amount) {
			foreach (GameStateObserver o in observers.ToArray()) {
				o.CoalDemandChanged(amount);
			}
		}

		public static void OnCoalTransported(ICoalSource source, BuildingSlot destination, int amount, int cashEarned) {
			foreach (GameStateObserver o in observers.ToArray()) {
				o.CoalTransported(source, destination, amount, cashEarned);
			}
		}

		public static void OnIronDemandChanged(int amount) {
			foreach (GameStateObserver o in observers.ToArray()) {
				o.IronDemandChanged(amount);
			}
		}

		/// <summary>
		/// FillIronMarketRule passes a null destination, because iron sold to the market needs no
		/// route.
		/// </summary>
		public static void OnIronTransported(IIronSource source, BuildingSlot destination, int amount, int cashEarned) {
			foreach (GameStateObserver o in observers.ToArray()) {
				o.IronTransported(source, destination, amount, cashEarned);
			}
		}

		public static void OnCottonDemandChanged(int amount) {
			foreach (GameStateObserver o in observers.ToArray()) {
				o.CottonDemandChanged(amount);
			}
		}

		public static void OnCardPlayed(Card c) {
			foreach (GameStateObserver o in observers.ToArray()) {
				o.CardPlayed(c);
			}
		}

		public static void OnBuildingFlipped(Building b) {
			foreach (GameStateObserver o in observers.ToArray()) {
				o.BuildingFlipped(b);
			}
		}

		public static void OnBuildingBuilt(Building b, BuildingSlot slot) {
			foreach (GameStateObserver o in observers.ToArray()) {
				o.BuildingBuilt(b, slot);
			}
		}

		public static void OnBuildingRetired(Building b, BuildingSlot slot) {
			foreach (GameStateObserver o in observers.ToArray()) {
				o.BuildingRetired(b, slot);
			}
		}

		public static void OnConnectionBuilt(Connection c) {
			foreach (GameStateObserver o in observers.ToArray()) {
				o.ConnectionBuilt(c);
			}
		}

		public static void OnConnectionRetired(Connection c) {
			foreach (GameStateObserver o in observers.ToArray()) {
				o.ConnectionRetired(c);
			}
		}
	}
}
