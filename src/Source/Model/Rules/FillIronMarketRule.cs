namespace BrassInternals {
	/// <summary>
	/// A new iron works sells its iron to the empty spaces of the iron track, no route needed,
	/// each cube paying its price to the owner; an emptied iron works flips.
	/// </summary>
	public class FillIronMarketRule : Rule {
		private IronWorks ironWorks;

		public FillIronMarketRule(IronWorks ironWorks) {
			this.ironWorks = ironWorks;
		}

		public override bool Check() {
			return true;
		}

		public override bool Apply() {
			GameState gs = GameState.Instance;
			int amount = 0;
			int cash = 0;
			while (ironWorks.HasIron && gs.IronDemand > 0) {
				gs.IronDemand--;
				cash += gs.IronPrice;
				((IIronSourceInternal)ironWorks).BurnIron();
				amount++;
			}
			if (amount > 0) {
				ironWorks.owner.Cash += cash;
				GameStateEvents.OnIronTransported(ironWorks, null, amount, cash);
				if (!ironWorks.HasIron) {
					ironWorks.Flip();
				}
			}
			return true;
		}
	}
}
