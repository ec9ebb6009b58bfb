using System;

namespace BrassInternals
{
	/// <summary>
	/// Action to sell cotton from one port to another.
	/// Used when travelling on 2 canal links in cotton-canals period
	/// </summary>
	public class SellCottonAction : Action {
		private CottonMill sellFrom;
		private Port sellTo;
		private bool toDistantMarket;

		// This would be false if something broke during the sales process
		private bool wasSuccessful = false;

		// This is the amount that was changed on distant market card
		// Normally it is 1, but player can keep card for later use
		// and thus not triger the developtment
		// Used in to show in history view
		private int distantMarketCardChange;

		public SellCottonAction(Card card, Player player, CottonMill sellFrom, Port sellTo, bool toDistantMarket) : base(player) {
			this.paramsString = string.Join(",", GetUnityId(card), GetUnityId(sellFrom), GetUnityId(sellTo), toDistantMarket.ToString());

			MakeRules(card, sellFrom, sellTo, toDistantMarket);

			this.description = "Action: Sell cotton; Card: " + card + "; Cotton: " + sellFrom + "; Port: " + sellTo + "; To distant market: " + toDistantMarket;
		}

		internal SellCottonAction(string actionParams) {
			this.paramsString = actionParams;

			string[] parts = SplitParamsString(actionParams);

			Card card = GameLogic.GetCard(parts[0]);
			CottonMill sellFrom = GameLogic.GetBuilding(parts[1]) as CottonMill;
			Port sellTo = GameLogic.GetBuilding(parts[2]) as Port;
			// bool.Parse accepts the "True"/"False" text written by ToString. Any other text
			// throws FormatException.
			bool toDistantMarket = bool.Parse(parts[3]);

			MakeRules(card, sellFrom, sellTo, toDistantMarket);
		}

		public CottonMill GetSourceCottonMill() {
			return sellFrom;
		}

		public Port GetTargetPort() {
			return sellTo;
		}

		public bool WasCottonShippedToDistantMarket() {
			return toDistantMarket;
		}

		public bool WasSaleSuccessful() {
			return wasSuccessful;
		}

		public int GetDistantMarketCardChange() {
			return distantMarketCardChange;
		}

		private void MakeRules(Card card, CottonMill sellFrom, Port sellTo, bool toDistantMarket) {
			// This action costs 0 (developing will be added to history by
			// the subsequent action that triggers it)
			actionsUsed = 0;

			rules.Add(new PlayerTurnRule(player));
			// A sale with a card starts a complex action of this type. A cardless sale is allowed
			// only while that complex action is in progress.
			if(card != null) {
				rules.Add(new SetComplexActionRule(this.GetType()));
				rules.Add(new PlayCardRule(card, player));	//note: this is going to use 0 actions because CS is set
			}
			else {
				rules.Add(new CheckComplexActionRule(this.GetType()));
			}
			rules.Add(new SellCottonRule(player, sellFrom, sellTo, toDistantMarket));
			this.card = card;
			this.sellFrom = sellFrom;
			this.sellTo = sellTo;
			this.toDistantMarket = toDistantMarket;
			// This stays 1 unless SellCottonRule reports a different change during Execute.
			distantMarketCardChange = 1;
		}

		/// <summary>
		/// Unlike the base Execute, this deducts no cash. The turn-end check also runs before
		/// OnActionFinished.
		/// </summary>
		public override bool Execute() {
			if (IsLegal()) {
				GameState.Instance.ActionsExecuted.Add(this);
				GameStateEvents.OnActionStarted(this);

				wasSuccessful = true;
				foreach (Rule rule in rules) {
					// Each Apply overwrites the flag, so the result is the last rule's,
					// SellCottonRule. Rules after a failed one still run.
					wasSuccessful = rule.Apply();
					if(rule is SellCottonRule) {
						distantMarketCardChange = (rule as SellCottonRule).GetDistantMarketCardChange();
					}
				}

				if (!wasSuccessful) {
					// A failed sale charges one action and clears the complex action, so a chain
					// of sales stops there.
					actionsUsed = 1;	// since the card was played
					GameState.Instance.ComplexActionInProgress = null;
				}
				
				// A successful sale subtracts 0, so only a failed sale can end the turn here.
				GameState.Instance.Actions -= actionsUsed;	// used for crossings in 1 period
				if (GameState.Instance.Actions == 0) {
					GameLogic.EndPlayerTurn();
				}
				GameStateEvents.OnActionFinished(this);

				return wasSuccessful;
			}

			return false;
		}
	}
}
