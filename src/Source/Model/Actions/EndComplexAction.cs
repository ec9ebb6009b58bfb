using System;

namespace BrassInternals
{
	/// <summary>
	/// Action to end complex action. If this does not take place,
	/// a complex action (dev, link) continues unless the situation
	/// forces it to end.
	/// </summary>
	public class EndComplexAction : Action {
		
		public EndComplexAction(Player player) : base(player) {
			// A placeholder so the params string is not empty. The string constructor never reads
			// it.
			this.paramsString = "dummy";
			MakeRules();
			this.description = "Action: End complex action;";
		}

		internal EndComplexAction(string actionParams) {
			this.paramsString = actionParams;
			MakeRules();
		}

		private void MakeRules() {
			// With no card played, this keeps the default cost of one action. It is what charges
			// for a rail link pair or develop that stops after the first step.
			rules.Add(new PlayerTurnRule(player));
			rules.Add(new SetComplexActionRule(null));
		}
	}
}
