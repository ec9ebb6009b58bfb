namespace BrassInternals {
	/// <summary>
	/// A loan of £10, £20 or £30 moves the income track down 1, 2 or 3 income levels,
	/// and may not move it below its first position.
	/// </summary>
	public class LoanRule : Rule {
		private Player player;
		private int amount;

		public LoanRule(Player player, int amount) {
			this.player = player;
			this.amount = amount;
		}

		private int NewIncome {
			get {
				return player.Income - amount / 10;
			}
		}

		public override bool Check() {
			return (amount == 10 || amount == 20 || amount == 30) && NewIncome >= Player.GetIncome(0);
		}

		public override bool Apply() {
			player.IncomeTrackPosition = Player.GetIncomeTrackPosition(NewIncome);
			player.Cash += amount;
			return true;
		}
	}
}
