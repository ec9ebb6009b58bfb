namespace BrassInternals {
	/// <summary>
	/// The player holds the card; applying it discards the card.
	/// </summary>
	public class PlayCardRule : Rule {
		private Card card;
		private Player player;

		public PlayCardRule(Card card, Player player) {
			this.card = card;
			this.player = player;
		}

		public override bool Check() {
			return card != null && player.Cards.Contains(card);
		}

		public override bool Apply() {
			player.Cards.Remove(card);
			GameStateEvents.OnCardPlayed(card);
			return true;
		}
	}
}
