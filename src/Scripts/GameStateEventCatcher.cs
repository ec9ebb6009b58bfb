/*
 * Records game-state events as flags, latest values and queues that other code can read
 * afterwards. Each observer callback either overwrites a property or adds an item to a queue.
 * ActionStarted clears everything through ResetEvents, so the recorded state describes one action
 * at a time. ActionFinished does not clear anything, so results stay readable after an action
 * ends. Callbacks with empty bodies ignore those events. When a develop action starts,
 * DevelopedBuilding is captured by peeking at the player's next building of the developed type.
 */
using System;
using System.Collections.Generic;
using BrassInternals;
using Action = BrassInternals.Action;

namespace DalraRel
{
	public class GameStateEventCatcher : GameStateObserver
	{
		/// <summary>
		/// Queues hold every event of their kind in arrival order until cleared or drained; the
		/// scalar properties below keep only the most recent event.
		/// </summary>
		public Queue<Card> DiscardedCards = new Queue<Card>();
		public Queue<Building> FlippedBuildings = new Queue<Building>();
		public Queue<BuildingSlot> RetiredBuildings = new Queue<BuildingSlot>();
		public Queue<Connection> RetiredConnections = new Queue<Connection>();

		public GameStateEventCatcher()
		{
			// The field initializers run before this body, so the queues exist when ResetEvents
			// clears them.
			ResetEvents();
		}

		public override void PlayerCashChanged(Player p, int amount)
		{
			// CashChanged is the amount from the latest event only, and Cash is a copy of p.Cash
			// at that moment.
			CashChanged = amount;
			Cash = p.Cash;
		}
		public override void PlayerCashSpentChanged(Player p, int amount)
		{
		}
		public override void PlayerIncomeTrackPositionChanged(Player p, int amount)
		{
		}
		public override void PlayerVPChanged(Player p, int amount)
		{
		}
		public override void PlayerVPCashChanged(Player p, int amount)
		{
		}
		public override void PlayerVPIndustryChanged(Player p, int amount, Building source)
		{
		}
		public override void PlayerVPConnectionChanged(Player p, int amount, Connection source)
		{
		}
		public override void PlayerBankrupt(Player p)
		{
		}

		public Action FinishedAction { get; set; }
		public Action CurrentAction { get; set; }
		public bool DidActionsChanged { get; set; }
		public override void ActionStarted(Action action)
		{
            // The reset must come first because ResetEvents nulls CurrentAction and
            // DevelopedBuilding, which are set right after it.
            ResetEvents();
			CurrentAction = action;

			if(action is DevelopAction)
				DevelopedBuilding = GetPlayerBuildingOfType(action.GetPlayer(), ((DevelopAction)action).GetDevelopedBuildingType());
		}			
		public override void ActionFinished(Action action)
		{
			// Nothing is reset here, so everything recorded during the action can still be read
			// after it finishes.
			CurrentAction = null;
			FinishedAction = action;
		}		
		public override void ActionsChanged()
		{
			DidActionsChanged = true;
		}

		public override void PlayerTurnStart(Player p)
		{
		}
		public bool DidPlayerTurnEnded { get; set; }
		public int NumberOfCardsDealt { get; set; }
		public override void PlayerTurnEnd(Player p, int numberOfCardsDealt)
		{
			DidPlayerTurnEnded = true;
			NumberOfCardsDealt = numberOfCardsDealt;
		}
		public bool DidGameTurnEnded { get; set; }
		public override void GameTurnEnd()
		{
			DidGameTurnEnded = true;
            // The logged value is GameTurn plus one.
            Analytics.LogEvent("Gameplay", "GameTurnEnd", null, GameState.Instance.GameTurn + 1);
		}
		public bool DidGamePeriodEnded { get; set; }
		public override void GamePeriodEnd()
		{
			DidGamePeriodEnded = true;
            // The period enum is logged as its integer value.
            Analytics.LogEvent("Gameplay", "GamePeriodEnd", null, (int)GameState.Instance.Period);
        }

		public override void CoalDemandChanged(int amount)
		{
		}
		public bool DidResupplyCoal { get; set; }
		public bool DidResupplyIron { get; set; }
		public int ResupplyAmount { get; set; }
		public int ResupplyCashEarned { get; set; }
        public BuildingSlot ResupplySource { get; set; }
        public BuildingSlot ResupplyDestination { get; set; }

		public override void CoalTransported(ICoalSource source, BuildingSlot destination, int amount, int cashEarned)
		{
			// Only a positive amount moved from a CoalMine counts as a resupply; coal from any
			// other source is ignored.
			if (amount > 0 && source is CoalMine)
			{
				DidResupplyCoal = true;
				ResupplyAmount = amount;
				ResupplyCashEarned = cashEarned;
				ResupplySource = ((CoalMine)source).GetBuildingSlot();
				ResupplyDestination = destination;
			}
		}
		public override void IronDemandChanged(int amount)
		{
		}
		public override void IronTransported(IIronSource source, BuildingSlot destination, int amount, int cashEarned)
		{
			// This shares the amount, cash, source and destination properties with coal resupply,
			// so if both happen during one action, the later call overwrites the earlier values.
			if (amount > 0 && source is IronWorks)
			{
				DidResupplyIron = true;
				ResupplyAmount = amount;
				ResupplyCashEarned = cashEarned;
				ResupplySource = ((IronWorks)source).GetBuildingSlot();
				ResupplyDestination = destination;
			}
		}
		public bool DidShipToDistantMarket { get; set; }
		public int CottonDemandChangeAmount { get; set; }
		public override void CottonDemandChanged(int amount)
		{
			// Every cotton demand change, whatever its amount, is recorded as a shipment to the
			// distant market.
			DidShipToDistantMarket = true;
			CottonDemandChangeAmount = amount;
		}

		public override void CardPlayed(Card c)
		{
			DiscardedCards.Enqueue(c);
		}

		public override void BuildingFlipped(Building b)
		{
			FlippedBuildings.Enqueue(b);
		}
		/// <summary>
		/// Only checks whether the queue has items; it does not remove anything, so callers dequeue
		/// for themselves.
		/// </summary>
		public bool IsAnotherBuildingFlipQueued()
		{
			if (FlippedBuildings.Count > 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public int CashChanged { get; set; }
		public int Cash { get; set; }
		public Building Building { get; set; }
		public BuildingSlot BuildingSlot { get; set; }
		public Building DevelopedBuilding { get; set; }

		public override void BuildingBuilt(Building b, BuildingSlot slot)
		{
			// Only the latest building built is kept; an earlier one in the same action is
			// overwritten.
			Building = b;
			BuildingSlot = slot;
		}

		public override void BuildingRetired(Building b, BuildingSlot slot)
		{
			// Only the slot goes into the queue; the retired building itself is not kept.
			RetiredBuildings.Enqueue(slot);
		}

		public override void ConnectionBuilt(Connection c)
		{
		}

		public override void ConnectionRetired(Connection c)
		{
			RetiredConnections.Enqueue(c);
		}

		/// <summary>
		/// Matches on the full type name. For example, typeof(CoalMine) gives
		/// "BrassInternals.CoalMine", which peeks player.coalMines; a type outside the five cases
		/// returns null.
		/// </summary>
		private Building GetPlayerBuildingOfType(Player player, Type type)
		{
			Building match = null;

			switch(type.ToString())
			{
				case "BrassInternals.CottonMill":
					match = player.cottonMills.Peek();
					break;
				case "BrassInternals.CoalMine":
					match = player.coalMines.Peek();
					break;
				case "BrassInternals.IronWorks":
					match = player.ironWorks.Peek();
					break;
				case "BrassInternals.Port":
					match = player.ports.Peek();
					break;
				case "BrassInternals.Shipyard":
					match = player.shipyards.Peek();
					break;
			}
			return match;
		}

        static Dictionary<String, int> ani;

        /// <summary>
        /// Sets every flag back to false, every count and amount to 0, every reference to null, and
        /// empties all four queues.
        /// </summary>
        public void ResetEvents()
        {
            FinishedAction = null;
            CurrentAction = null;
            DidActionsChanged = false;
            DiscardedCards.Clear();
            DidPlayerTurnEnded = false;
            NumberOfCardsDealt = 0;
            DidGameTurnEnded = false;
            DidGamePeriodEnded = false;
            DidResupplyCoal = false;
            DidResupplyIron = false;
            ResupplyAmount = 0;
            ResupplyCashEarned = 0;
            ResupplySource = null;
            ResupplyDestination = null;
            DidShipToDistantMarket = false;
            FlippedBuildings.Clear();
            RetiredBuildings.Clear();
            RetiredConnections.Clear();
            CashChanged = 0;
            Cash = 0;
            Building = null;
            BuildingSlot = null;
            DevelopedBuilding = null;
        }
	}
}
