using System;

namespace BrassInternals {
	/// <summary>
	/// Covers both normal and double development
	/// </summary>
	public class DevelopAction : Action {
		private Type developedBuildingType;
		private IIronSource ironSource;

		public DevelopAction(Card card, Player player, Type bType, IIronSource ironSource) : base(player) {
			// The building type is stored by its short name. The string constructor resolves it
			// inside the BrassInternals namespace.
			this.paramsString = string.Join(",", GetUnityId(card), bType.Name, GetUnityId(ironSource as IUnityObject));

			MakeRules(card, bType, ironSource);

			this.description = "Action: Develop; Card: "
				+ card 
				+ "; Industry: "
				+ bType.Name
				+ "; Iron source: "
				+ ironSource;
		}

		internal DevelopAction(string actionParams) {
			this.paramsString = actionParams;

			string[] parts = SplitParamsString(actionParams);

			Card card = GameLogic.GetCard(parts[0]);
			// Type.GetType returns null if no type of that name exists in this namespace.
			Type bType = Type.GetType("BrassInternals."+parts[1]);
			IIronSource ironSource = GameState.FindObject(parts[2]) as IIronSource;

			MakeRules(card, bType, ironSource);
		}

		public Type GetDevelopedBuildingType() {
			return developedBuildingType;
		}

		/**
		 * Get building from which iron is being supplied
		 * Could be null, if the building is already developed or supplying door
		 */
		public IIronSource GetIronSource() {
			return ironSource;
		}

		private void MakeRules(Card card, Type bType, IIronSource ironSource) {
			rules.Add(new PlayerTurnRule(player)); 
			// A develop with a card starts the complex action and spends no action. A cardless
			// develop ends the complex action and spends the default one action.
			if (card != null) {
				rules.Add(new SetComplexActionRule(this.GetType()));
				rules.Add(new PlayCardRule(card, player)); //note: this is going to use 0 actions because CS is set
				actionsUsed = 0;
			}
			else {
				rules.Add(new SetComplexActionRule(null));
			}
			rules.Add(new SupplyIronRule(player, ironSource, null));
			rules.Add(new DevelopRule(player, bType));
			this.card = card;
			developedBuildingType = bType;
			this.ironSource = ironSource;
		}
	}
}
