/*
 * Observes the game and turns each callback into one line of text, so tests can assert which
 * events happened, in what order and with which values, by filtering and comparing lines.
 */
using System.Collections.Generic;
using BrassInternals;
using Action = BrassInternals.Action;

namespace Brass.Tests
{
	/// <summary>
	/// Records every game event as a line: its name and its arguments.
	/// </summary>
	class RecordingObserver : GameStateObserver
	{
		/// <summary>
		/// Lines are kept in arrival order and never cleared, so a test filters them by prefix, as
		/// the cotton demand check does.
		/// </summary>
		public readonly List<string> Log = new List<string>();

		/// <summary>
		/// Joins the name and each argument's string form with single spaces, then trims so an
		/// event without arguments has no trailing space; CottonDemandChanged(-3) gives
		/// "CottonDemandChanged -3".
		/// </summary>
		void Record(string name, params object[] args)
		{
			Log.Add((name + " " + string.Join(" ", args)).Trim());
		}

		/// <summary>
		/// Every override records the event under its own method name with its arguments in
		/// parameter order; players, buildings, cards and connections appear through their
		/// ToString.
		/// </summary>
		public override void PlayerCashChanged(Player p, int amount) { Record("PlayerCashChanged", p, amount); }
		public override void PlayerCashSpentChanged(Player p, int amount) { Record("PlayerCashSpentChanged", p, amount); }
		public override void PlayerIncomeTrackPositionChanged(Player p, int amount) { Record("PlayerIncomeTrackPositionChanged", p, amount); }
		public override void PlayerVPChanged(Player p, int amount) { Record("PlayerVPChanged", p, amount); }
		public override void PlayerVPCashChanged(Player p, int amount) { Record("PlayerVPCashChanged", p, amount); }
		public override void PlayerVPIndustryChanged(Player p, int amount, Building source) { Record("PlayerVPIndustryChanged", p, amount, source); }
		public override void PlayerVPConnectionChanged(Player p, int amount, Connection source) { Record("PlayerVPConnectionChanged", p, amount, source); }
		public override void PlayerBankrupt(Player p) { Record("PlayerBankrupt", p); }
		public override void ActionStarted(Action action) { Record("ActionStarted", action); }
		public override void ActionFinished(Action action) { Record("ActionFinished", action); }
		public override void ActionsChanged() { Record("ActionsChanged"); }
		public override void PlayerTurnStart(Player p) { Record("PlayerTurnStart", p); }
		public override void PlayerTurnEnd(Player p, int numberOfCardsDealt) { Record("PlayerTurnEnd", p, numberOfCardsDealt); }
		public override void GameTurnEnd() { Record("GameTurnEnd"); }
		public override void GamePeriodEnd() { Record("GamePeriodEnd"); }
		public override void CoalDemandChanged(int amount) { Record("CoalDemandChanged", amount); }
		public override void CoalTransported(ICoalSource source, BuildingSlot destination, int amount, int cashEarned) { Record("CoalTransported", source, destination, amount, cashEarned); }
		public override void IronDemandChanged(int amount) { Record("IronDemandChanged", amount); }
		public override void IronTransported(IIronSource source, BuildingSlot destination, int amount, int cashEarned) { Record("IronTransported", source, destination, amount, cashEarned); }
		public override void CottonDemandChanged(int amount) { Record("CottonDemandChanged", amount); }
		public override void CardPlayed(Card c) { Record("CardPlayed", c); }
		public override void BuildingFlipped(Building b) { Record("BuildingFlipped", b); }
		public override void BuildingBuilt(Building b, BuildingSlot slot) { Record("BuildingBuilt", b, slot); }
		public override void BuildingRetired(Building b, BuildingSlot slot) { Record("BuildingRetired", b, slot); }
		public override void ConnectionBuilt(Connection c) { Record("ConnectionBuilt", c); }
		public override void ConnectionRetired(Connection c) { Record("ConnectionRetired", c); }
	}
}
