using System;
using System.Reflection;

namespace BrassInternals {
	/// <summary>
	/// The XML form of one action: its type and its params string. Turned back into an action, it is made
	/// by the action's internal (string actionParams) constructor, with its rules for the current game.
	/// </summary>
	[Serializable]
	public class ActionSerializer {
		/// <summary>
		/// The name of the action's type, in the namespace BrassInternals.
		/// </summary>
		public string ActionType { get; set; }

		public string ActionParams { get; set; }

		public static explicit operator ActionSerializer(Action action) {
			return new ActionSerializer {
				ActionType = action.GetType().Name,
				ActionParams = action.GetParamsString()
			};
		}

		public static explicit operator Action(ActionSerializer serializer) {
			Type actionType = Type.GetType("BrassInternals." + serializer.ActionType);
			return (Action)Activator.CreateInstance(actionType, BindingFlags.Instance | BindingFlags.NonPublic, null,
				new object[] { serializer.ActionParams }, null);
		}
	}
}
