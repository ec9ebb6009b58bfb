/*
 * Turns game-state notifications into platform achievement progress and leaderboard scores for the
 * local player, ignoring every other notification. Finished actions, building flips and builds are
 * dispatched by type to private Local* handlers, which call Advance* helpers that name fixed
 * achievement IDs and step counts. AdvanceAchievement converts the platform's percentage progress
 * into whole steps and reports one more step. complexActionCounter is shared state: ActionsChanged
 * resets it and ActionFinished increments it after dispatching, so a cotton sale sees how many
 * actions finished before it. Win, money, income, online and no-loan achievements are checked
 * once, when the endgame period ends.
 */
using BrassInternals;
using UnityEngine;

namespace DalraRel
{
	// This class observes the game state to know when to change achivements
	// When C, P, L, etc the class advances the achievements
	//
	public class AchievementController: GameStateObserver
	{
		/// <summary>
		/// Number of actions finished, by any player, since the last ActionsChanged; read only by
		/// the cotton chain check.
		/// </summary>
		private int complexActionCounter;

		public AchievementController()
		{
			complexActionCounter = 0;
		}
		
		public override void PlayerCashChanged(Player p, int amount)
		{
			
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
		
		public override void ActionStarted(Action action)
		{
			
		}

		/// <summary>
		/// Only the local player's actions are dispatched, and action types without a branch are
		/// ignored; the counter is still incremented for every action.
		/// </summary>
		public override void ActionFinished(Action action)
		{
			Player player = action.GetPlayer();
			if (IsLocalPlayer(player))
			{
				if (action is DevelopAction)
				{
					LocalBuildingDeveloped((DevelopAction)action);
				}
				else if (action is BuildLinkAction)
				{
					LocalConnectionBuilt((BuildLinkAction)action);
				}
				else if (action is TakeLoanAction)
				{
					LocalLoanTaken((TakeLoanAction)action);
				}
				else if (action is SellCottonAction)
				{
					LocalCottonSold((SellCottonAction)action);
				}
			}

			// Incremented after dispatch, so LocalCottonSold sees the count of actions finished
			// before the current one.
			complexActionCounter++;
		}

		public override void ActionsChanged()
		{
			// start counting local complex actions from zero
			complexActionCounter = 0;
		}

		public override void PlayerTurnStart(Player p)
		{
			
		}	

		public override void PlayerTurnEnd(Player p, int numberOfCardsDealt)
		{
			
		}
		public override void GameTurnEnd()
		{
			
		}
		/// <summary>
		/// Does nothing unless the period that just ended left the game in Endgame.
		/// </summary>
		public override void GamePeriodEnd()
		{
			// if it was the last period, check if the human player won
			if (GameState.Instance.Period == Periods.Endgame)
			{
				// Index 0 of each ordered list is the top player overall, by money and by income.
				Player winner = GameLogic.GetPlayersInWinningOrder()[0];
				Player winnerOfMoney = GameLogic.GetPlayersInMoneyOrder()[0];
				Player winnerOfIncome = GameLogic.GetPlayersInIncomeOrder()[0];

				foreach (Player currentPlayer in GameState.Instance.Players)
				{
					if (IsLocalPlayer(currentPlayer))
					{
						// The leaderboard ID is built from the player count, e.g. a 4-player game
						// submits the local player's VP to "4_PLAYERS_GAME"; in a local game every
						// human player submits.
						World.Instance.NativeMobile.SubmitScore("" + GameState.Instance.Players.Length + "_PLAYERS_GAME",
						                                        currentPlayer.VP);
					}
				}

				// Money and income achievements are only checked inside this branch, so topping
				// money or income without winning overall earns nothing.
				if (IsLocalPlayer(winner))
				{
					if (GameLogic.TypeOfGame == GameLogic.GameType.NETWORK_GAME)
					{
						AdvanceWinOnline();
					}
					else
					{
						AdvanceWinLocal();
					}
					
					if (IsLocalPlayer(winnerOfMoney))
					{
						AdvanceWinWithHighestMoney();
					}
					if (IsLocalPlayer(winnerOfIncome))
					{
						AdvanceWinWithHighestIncome();
					}
				}
				
				// Granted at the end of every network game, won or lost.
				if (GameLogic.TypeOfGame == GameLogic.GameType.NETWORK_GAME)
				{
					AdvancePlayOnline();
				}
				
				// check if player used any loans at all
				foreach (Player currentPlayer in GameState.Instance.Players)
				{
					if (IsLocalPlayer(currentPlayer))
					{
						bool usedLoans = false;
						// Scans the whole executed-action history; any TakeLoanAction by this
						// player disqualifies the no-loans achievement.
						foreach (Action actionExecuted in GameState.Instance.ActionsExecuted)
						{
							if (actionExecuted.GetPlayer() == currentPlayer && 
							    actionExecuted is TakeLoanAction)
							{
								usedLoans = true;
								break;
							}
						}
						if (!usedLoans && currentPlayer == winner)
						{
							AdvanceWinWithNoLoans();
						}
					}
				}
			}
		}
		public override void CoalDemandChanged(int amount)
		{
			
		}
		public override void CoalTransported(ICoalSource source, BuildingSlot dest, int amount, int cashEarned)
		{
			
		}
		public override void IronDemandChanged(int amount)
		{
			
		}
		public override void IronTransported(IIronSource source, BuildingSlot dest, int amount, int cashEarned)
		{
			
		}
		public override void CottonDemandChanged(int amount)
		{
			
		}	
		public override void CardPlayed(Card c)
		{
			
		}
		/// <summary>
		/// Flips of buildings owned by other players are ignored.
		/// </summary>
		public override void BuildingFlipped(Building building)
		{
			if (IsLocalPlayer(building.owner))
			{
				LocalBuildingFlipped(building);
			}
		}
		public override void BuildingBuilt(Building building, BuildingSlot slot)
		{
			if (IsLocalPlayer(building.owner))
			{
				LocalBuildingBuilt(building);
			}
		}
		public override void BuildingRetired(Building b, BuildingSlot slot)
		{
			
		}
		public override void ConnectionBuilt(Connection c)
		{
			
		}
		public override void ConnectionRetired(Connection c)
		{
			
		}

		/// <summary>
		/// Every develop advances the DEVELOP counters; DEVELOP_ALL is unlocked only when, after
		/// this develop, all five building collections on the player are empty.
		/// </summary>
		private void LocalBuildingDeveloped(DevelopAction action)
		{
			AdvanceDevelop();
			
			Player player = action.GetPlayer();
			if (player.ports.Count == 0 &&
			    player.cottonMills.Count == 0 &&
			    player.coalMines.Count == 0 &&
			    player.ironWorks.Count == 0 &&
			    player.shipyards.Count == 0)
			{
				AdvanceDevelopAll();
			}
		}

		/// <summary>
		/// Fires only when the link just built leaves the player with zero connection tokens; the
		/// Canal period picks the canal achievement and any other period the rail one.
		/// </summary>
		private void LocalConnectionBuilt(BuildLinkAction action)
		{
			if (action.GetPlayer().ConnectionTokens == 0)
			{
				// Player just built all its links, advance achievements
				if (GameState.Instance.Period == Periods.Canal)
				{
					AdvanceBuildAllCanals();
				}
				else
				{
					AdvanceBuildAllRails();
				}
			}
		}

		/// <summary>
		/// Building types other than these five advance nothing.
		/// </summary>
		private void LocalBuildingFlipped(Building building)
		{
			if (building is Port)
			{
				AdvanceFlipPorts();
			}
			else if (building is CoalMine)
			{
				AdvanceFlipCoalMines();
			}
			else if (building is IronWorks)
			{
				AdvanceFlipIronWorks();
			}
			else if (building is Shipyard)
			{
				AdvanceFlipShipyards();
			}
			else if (building is CottonMill)
			{
				AdvanceFlipCottonMills();
			}
		}

		private void LocalLoanTaken(TakeLoanAction action)
		{
			AdvanceTakeLoans();
		}

		private void LocalBuildingBuilt(Building building)
		{
			AdvanceBuild();
		}

		/// <summary>
		/// The chain length counts this sale plus every action finished since the last
		/// ActionsChanged: with two earlier actions the counter is 2, so chainCount is 3 and
		/// CHAIN_SELL_COTTON_3 is unlocked.
		/// </summary>
		private void LocalCottonSold(SellCottonAction action)
		{
			AdvanceChainSellCotton(complexActionCounter + 1);
		}

		/// <summary>
		/// Single-step achievements are unlocked outright; multi-step ones read the stored
		/// percentage, round it back to whole steps and submit the percentage for one more step.
		/// </summary>
		private void AdvanceAchievement(string achievementID, int stepsToComplete)
		{
			if (stepsToComplete == 1)
			{
				World.Instance.NativeMobile.UnlockAchievement(achievementID);
			}
			else
			{
				float newProgress = (float)World.Instance.NativeMobile.GetAchievementProgress(achievementID);
				// RoundToInt absorbs fractional percentages, e.g. 40% of 25 steps gives exactly 10
				// steps, and a stored 33.3% of 3 steps rounds to 1.
				int currentSolvedSteps = Mathf.RoundToInt(newProgress / 100 * stepsToComplete);

				// Worked example with 10 steps: stored 30% gives 3 solved steps, so (3 + 1) / 10 *
				// 100 = 40% is sent; from 0% of 25 steps it sends 4%.
				float newProgressPercentClient = (((float)(currentSolvedSteps + 1) / (float)stepsToComplete) * 100.0f);

				World.Instance.NativeMobile.IncrementAchievement(achievementID, newProgressPercentClient);
			}
		}

		/// <summary>
		/// Network games compare the player's network ID with the logged-in ID; local games count
		/// any player without an AI controller as local, so several humans can all qualify; other
		/// game types never match.
		/// </summary>
		private bool IsLocalPlayer(Player player)
		{
			if (GameLogic.TypeOfGame == GameLogic.GameType.NETWORK_GAME)
			{
				if (GameLogic.GetBrassNetworkPlayer(GameLogic.OnlineGame.Players, player).PlayerId == GameLogic.OnlineGame.LoggedPlayer.PlayerId)
				{
					return true;
				}
				return false;
			}
			else if (GameLogic.TypeOfGame == GameLogic.GameType.LOCAL_GAME)
			{
				if (player.ControllingAI == null)
				{
					return true;
				}
				return false;
			}
			else
			{
				return false;
			}
		}

		private void AdvanceWinOnline()
		{
			AdvanceAchievement("WIN_ONLINE_1", 1);
			AdvanceAchievement("WIN_ONLINE_5", 5);
			AdvanceAchievement("WIN_ONLINE_20", 20);
		}
		
		private void AdvanceDevelopAll()
		{
			AdvanceAchievement("DEVELOP_ALL", 1);
		}
		
		private void AdvanceWinWithHighestMoney()
		{
			AdvanceAchievement("WIN_WITH_HIGHEST_MONEY", 1);
		}
		
		private void AdvanceWinWithHighestIncome()
		{
			AdvanceAchievement("WIN_WITH_HIGHEST_INCOME", 1);
		}
		
		private void AdvanceWinWithNoLoans()
		{
			AdvanceAchievement("WIN_WITH_NO_LOANS", 1);
		}

		private void AdvanceLastInCanalFirstInRail()
		{
			AdvanceAchievement("LAST_IN_CANAL_FIRST_IN_RAIL", 1);
		}
		
		private void AdvanceBuildAllCanals()
		{
			AdvanceAchievement("BUILD_ALL_CANALS", 1);
		}
		
		private void AdvanceBuildAllRails()
		{
			AdvanceAchievement("BUILD_ALL_RAILS", 1);
		}

		/// <summary>
		/// Thresholds are checked independently: a chain of 5 or more unlocks both the 3-chain and
		/// the 5-chain achievement on the same sale.
		/// </summary>
		private void AdvanceChainSellCotton(int chainCount)
		{
			if (chainCount > 2)
			{
				AdvanceAchievement("CHAIN_SELL_COTTON_3", 1);
				if (chainCount > 4)
				{
					AdvanceAchievement("CHAIN_SELL_COTTON_5", 1);
				}
			}
		}
		
		private void AdvancePlayOnline()
		{
			AdvanceAchievement("PLAY_ONLINE", 1);
		}

		private void AdvanceWinLocal()
		{
			AdvanceAchievement("WIN_LOCAL_1", 1);
		}

		private void AdvanceFlipPorts()
		{
			AdvanceAchievement("FLIP_PORTS_10", 10);
			AdvanceAchievement("FLIP_PORTS_25", 25);
			AdvanceAchievement("FLIP_PORTS_50", 50);
		}

		private void AdvanceFlipCoalMines()
		{
			AdvanceAchievement("FLIP_COAL_MINES_10", 10);
			AdvanceAchievement("FLIP_COAL_MINES_25", 25);
			AdvanceAchievement("FLIP_COAL_MINES_50", 50);
		}

		private void AdvanceFlipIronWorks()
		{
			AdvanceAchievement("FLIP_IRON_WORKS_10", 10);
			AdvanceAchievement("FLIP_IRON_WORKS_25", 25);
			AdvanceAchievement("FLIP_IRON_WORKS_50", 50);
		}
		
		private void AdvanceFlipShipyards()
		{
			AdvanceAchievement("FLIP_SHIPYARDS_10", 10);
			AdvanceAchievement("FLIP_SHIPYARDS_25", 25);
			AdvanceAchievement("FLIP_SHIPYARDS_50", 50);
		}
		
		private void AdvanceFlipCottonMills()
		{
			AdvanceAchievement("FLIP_COTTON_MILLS_10", 10);
			AdvanceAchievement("FLIP_COTTON_MILLS_25", 25);
			AdvanceAchievement("FLIP_COTTON_MILLS_50", 50);
		}

		private void AdvanceTakeLoans()
		{
			AdvanceAchievement("TAKE_LOANS_10", 10);
			AdvanceAchievement("TAKE_LOANS_25", 25);
			AdvanceAchievement("TAKE_LOANS_50", 50);
		}

		private void AdvanceDevelop()
		{
			AdvanceAchievement("DEVELOP_10", 10);
			AdvanceAchievement("DEVELOP_25", 25);
			AdvanceAchievement("DEVELOP_50", 50);
		}

		private void AdvanceBuild()
		{
			AdvanceAchievement("BUILD_25", 25);
			AdvanceAchievement("BUILD_50", 50);
			AdvanceAchievement("BUILD_100", 100);
		}
	}
}
