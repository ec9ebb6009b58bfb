namespace BrassInternals {
	/// <summary>
	/// Holds when one of two rules holds; applies the one that holds and costs what it costs.
	/// </summary>
	public class OrRule : Rule {
		private Rule rule1;
		private Rule rule2;
		private Rule holding;

		public OrRule(Rule rule1, Rule rule2) {
			this.rule1 = rule1;
			this.rule2 = rule2;
		}

		public override bool Check() {
			holding = rule1.Check() ? rule1 : rule2.Check() ? rule2 : null;
			moneyCost = holding != null ? holding.moneyCost : 0;
			return holding != null;
		}

		public override bool Apply() {
			return holding.Apply();
		}
	}
}
