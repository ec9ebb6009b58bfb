using System;
using System.Collections.Generic;

namespace BrassInternals {
	/// <summary>
	/// Abstract class for executing certain
	/// action that is executed by player.
	/// </summary>
	public abstract class Action {
		// Executing this action costs money
		protected int totalCost;
		// The player making the action
		protected Player player;
		// Card played when doing this action
		protected Card card;
		// Serialized represenation of the action parameters (additional information)
		protected string paramsString;
		// Human-readable description of the action
		protected string description;
		// Collection of rules this action needs to comply with in order to be legal
		protected List<Rule> rules = new List<Rule>();
		// Used to determine what card would be displayed in the history view
		protected int actionsUsed = 1;

		// This is set for all derived actions so that they can sort out their specific parameters from the string
		protected Action(Player player) {
			this.player = player;
			paramsString = string.Empty;
		}

		// This is set to get the current player for custom non-generic action types created after deserialization
		protected Action() {
			player = GameLogic.CurrentPlayer();
		}

		// Get additional information necessary to reconstrut action upon deserialization
		internal string GetParamsString() {
			return paramsString;
		}

		/**
		 * Checks whether action is legal
		 */
		public bool IsLegal() {
			return IsLegal(null);
		}

		/**
		 * Checks whether action is legal 
		 */
		public virtual bool IsLegal(List<Rule> brokenRules) {
			bool isLegal = true;

			// totalCost is reset and summed again on every check, so Execute charges whatever the
			// most recent IsLegal call added up.
			totalCost = 0;

			foreach (Rule rule in rules) {
				if (!rule.Check()) {
					isLegal = false;
					// Avoid iterating over rest should just check if it's legal
					if (brokenRules == null) break;
					else brokenRules.Add(rule);
				}
				// A broken rule's cost is still added, so the affordability check below includes
				// it.
				totalCost += rule.moneyCost;
			}

			// Even if not broken, there is a money cost to this action
			// and deal is being made. Need to check if player can afford it.
			if (totalCost > 0 && totalCost > player.Cash)
				isLegal = false;

			return isLegal;
		}

		public int GetTotalCost() {
			return totalCost;
		}

		public Player GetPlayer() {
			return player;
		}

		public Card GetPlayedCard() {
			return card;
		}

		public override string ToString() {
			if (!string.IsNullOrEmpty(description)) return description;
			return base.ToString();
		}

		/**
		 * Adds header to the description of the action
		 * that explains what caused this chain of actions
		 */
		public void AddDescriptionHeader(string header) {
			description = header + Environment.NewLine + description;
		}

		/**
		 * Executes the action, if it is legal
		 */
		public virtual bool Execute() {
			// This calls IsLegal() again, which recomputes totalCost right before cash is taken.
			if (IsLegal()) {
				GameState.Instance.ActionsExecuted.Add(this);
				GameStateEvents.OnActionStarted(this);

				foreach (Rule rule in rules) {
					// Rules are applied in the same order they were added and checked.
					rule.Apply();
				}

				player.Cash -= totalCost;
				player.CashSpent += totalCost;

				GameState.Instance.Actions -= actionsUsed;	// used for crossings in 1 period
				GameStateEvents.OnActionFinished(this);

				// The turn ends only when Actions lands exactly on 0. An action with actionsUsed 0
				// can never end the turn here.
				if (GameState.Instance.Actions == 0) {
					GameLogic.EndPlayerTurn();
				}

				return true;
			}

			return false;
		}

		protected static string GetUnityId(IUnityObject obj) {
			// A missing object is written as "null" so that every field keeps its position in the
			// params string.
			return obj == null ? "null" : obj.UnityID;
		}

		protected static string[] SplitParamsString(string actionParams) {
			// Derived constructors read fields by fixed index, so no field may contain a comma.
			return actionParams.Split(',');
		}
	}
}
