using System;

namespace BrassInternals {
	/// <summary>
	/// The complex action under way is of the given type (null: none is under way).
	/// </summary>
	public class CheckComplexActionRule : Rule {
		private Type actionType;

		public CheckComplexActionRule(Type actionType) {
			this.actionType = actionType;
		}

		public override bool Check() {
			return GameState.Instance.ComplexActionInProgress == actionType;
		}

		public override bool Apply() {
			return true;
		}
	}
}
