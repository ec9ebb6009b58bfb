/*
 * Receives every change of the game state as calls from GameStateEvents; a subclass must implement
 * every method, even for changes it ignores. The int amounts are signed differences, not new
 * values. ActionsChanged carries no value, so the count is read from GameState.Instance.Actions.
 */
namespace BrassInternals {
	/// <summary>
	/// Is told of every change of the game state; register it with GameStateEvents.AddObserver.
	/// </summary>
	public abstract class GameStateObserver {
		/// <summary>
		/// For example, a loan of 10 on 30 cash gives amount 10, and a later Cash of 25 gives -15.
		/// </summary>
		public abstract void PlayerCashChanged(Player p, int amount);
		public abstract void PlayerCashSpentChanged(Player p, int amount);
		public abstract void PlayerIncomeTrackPositionChanged(Player p, int amount);
		public abstract void PlayerVPChanged(Player p, int amount);
		public abstract void PlayerVPCashChanged(Player p, int amount);
		public abstract void PlayerVPIndustryChanged(Player p, int amount, Building source);
		public abstract void PlayerVPConnectionChanged(Player p, int amount, Connection source);
		public abstract void PlayerBankrupt(Player p);
		public abstract void ActionStarted(Action action);
		public abstract void ActionFinished(Action action);
		/// <summary>
		/// This call may come after ActionFinished instead of at the moment the count changed.
		/// </summary>
		public abstract void ActionsChanged();
		public abstract void PlayerTurnStart(Player p);
		public abstract void PlayerTurnEnd(Player p, int numberOfCardsDealt);
		public abstract void GameTurnEnd();
		public abstract void GamePeriodEnd();
		public abstract void CoalDemandChanged(int amount);
		/// <summary>
		/// amount is the number of cubes and cashEarned is the sum of their prices; the fill rules
		/// pay each cube at the price after the demand drops.
		/// </summary>
		public abstract void CoalTransported(ICoalSource source, BuildingSlot destination, int amount, int cashEarned);
		public abstract void IronDemandChanged(int amount);
		/// <summary>
		/// destination can be null when iron goes to the market.
		/// </summary>
		public abstract void IronTransported(IIronSource source, BuildingSlot destination, int amount, int cashEarned);
		public abstract void CottonDemandChanged(int amount);
		public abstract void CardPlayed(Card c);
		public abstract void BuildingFlipped(Building b);
		public abstract void BuildingBuilt(Building b, BuildingSlot slot);
		public abstract void BuildingRetired(Building b, BuildingSlot slot);
		public abstract void ConnectionBuilt(Connection c);
		public abstract void ConnectionRetired(Connection c);
	}
}
