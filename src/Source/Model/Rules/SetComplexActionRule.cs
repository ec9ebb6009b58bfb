using System;

namespace BrassInternals {
	/// <summary>
	/// Starts a complex action of the given type, when none is under way, or ends the one under way (null).
	/// </summary>
	public class SetComplexActionRule : Rule {
		private Type actionType;

		public SetComplexActionRule(Type actionType) {
			this.actionType = actionType;
		}

		public override bool Check() {
			return (GameState.Instance.ComplexActionInProgress == null) != (actionType == null);
		}

		public override bool Apply() {
			GameState.Instance.ComplexActionInProgress = actionType;
			return true;
		}
	}
}
