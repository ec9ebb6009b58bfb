namespace BrassInternals {
	/// <summary>
	/// The player's unflipped cotton mill lies on a current route to the port. To a port: the port is
	/// unflipped and both flip. To the distant market (through the port or a border port): the market is
	/// open, a card is drawn and moves the cotton demand; if the marker stays on the track the mill flips
	/// and its owner gains the income bonus of the marker's position, otherwise the sale fails and the
	/// market is closed.
	/// </summary>
	public class SellCottonRule : Rule {
		private Player player;
		private CottonMill mill;
		private Port port;
		private bool toDistantMarket;
		private int distantMarketCardChange;

		public SellCottonRule(Player player, CottonMill mill, Port port, bool toDistantMarket) {
			this.player = player;
			this.mill = mill;
			this.port = port;
			this.toDistantMarket = toDistantMarket;
		}

		public override bool Check() {
			if (mill == null || port == null || mill.owner != player || mill.flipped) {
				return false;
			}
			BuildingSlot millSlot = mill.GetBuildingSlot();
			BuildingSlot portSlot = port.GetBuildingSlot();
			if (millSlot == null || portSlot == null
				|| Connection.currentRoutes[millSlot.GetRegion()][portSlot.GetRegion().GetRegionIndex()] == null) {
				return false;
			}
			if (toDistantMarket) {
				return GameState.Instance.DistantMarketPosition < GameState.DistantMarketSize;
			}
			return !port.flipped;
		}

		/// <summary>
		/// The change of the distant market card drawn by the sale (0 when none was drawn).
		/// </summary>
		public int GetDistantMarketCardChange() {
			return distantMarketCardChange;
		}

		public override bool Apply() {
			if (!toDistantMarket) {
				mill.Flip();
				port.Flip();
				return true;
			}
			GameState gs = GameState.Instance;
			distantMarketCardChange = gs.DistantMarketCards[0].Change;
			gs.DistantMarketCards.RemoveAt(0);
			gs.DistantMarketPosition -= distantMarketCardChange;
			GameStateEvents.OnCottonDemandChanged(distantMarketCardChange);
			if (gs.DistantMarketPosition >= GameState.DistantMarketSize) {
				return false;
			}
			mill.Flip();
			mill.owner.IncomeTrackPosition += GameState.DistantMarketSize - 1 - gs.DistantMarketPosition;
			return true;
		}
	}
}
