/*
 * Drives the action checklists the way the interface would: each step is filled with the UnityIDs
 * of cards, regions, slots and buildings, then CreateAction builds the action and Execute must
 * accept it. Every test starts a fresh two-player game. The static helpers Place, Slot, Give,
 * Mills and Ports set up the board directly, and Discard, Connect, Develop and Sell fill the steps
 * of one action. Checklists that allow two actions are reused after SetupFor2ndAction, refilled
 * with a null card that Discard leaves unset, and closed with CreateEndAction.
 */
using System.Collections.Generic;
using System.Linq;
using BrassInternals;
using DalraRel;
using Xunit;
using Action = BrassInternals.Action;

namespace Brass.Tests
{
	public class ChecklistTests
	{
		GameState gs;
		Player p;

		public ChecklistTests()
		{
			GameLogic.StartGame(2, 1);
			gs = GameState.Instance;
			p = GameLogic.CurrentPlayer();
		}

		[Fact]
		public void BuildChecklistSkipsStepsNotNeeded()
		{
			BuildActionChecklist c = new BuildActionChecklist();
			List<string> events = new List<string>();
			// The three events are recorded in order, each with the step's position in the
			// checklist. A completion names the next step, and -1 once none is left.
			c.StepStarted += i => events.Add("start " + i);
			c.StepMarkedAsNotNeeded += i => events.Add("skip " + i);
			c.StepMarkedAsCompleted += (i, next) => events.Add("done " + i + " " + next);

			c.Init();
			// The location step is filled before it is marked complete, and the card is given to
			// p's hand before the discard step names it.
			c.GetStep<SelectBuildLocationStep>().BuildingSlotUnityID = Slot("Lancaster", 2).UnityID;
			c.GetStep<SelectBuildLocationStep>().BuildingUnityID = p.cottonMills.Peek().UnityID;
			c.MarkDeliverCoalStepAsNotNeeded();
			c.MarkTakeIronStepAsNotNeeded();
			c.MarkSelectBuildLocationStepAsComplete();
			Discard(c, Give(p, new BuildingCard(typeof(CottonMill), 9)));
			c.MarkDiscardCardStepAsComplete();
			c.MarkConfirmActionStepAsComplete();

			// Steps 2 and 3 were marked not needed, so completion jumps from step 1 to step 4.
			// Each step's start is raised before the previous step's completion.
			Assert.Equal("start 0,skip 2,skip 3,start 1,done 0 1,start 4,done 1 4,start -1,done 4 -1", string.Join(",", events));
			Assert.True(c.CreateAction().Execute());
		}

		[Fact]
		public void ConnectChecklistBuildsCanalAndRailLinks()
		{
			ConnectActionChecklist canal = new ConnectActionChecklist(false);
			Assert.False(canal.IsEndActionNeeded());
			Assert.True(Connect(canal, p.Cards[0], "Lancaster", "Preston", null).Execute());

			// The rail period is set by hand. Two actions are set and the current player is read
			// again because the canal link ended p's turn.
			gs.Period = Periods.Rail;
			gs.Actions = 2;
			p = GameLogic.CurrentPlayer();
			CoalMine mine = Place<CoalMine>(p, "Wigan", 1);
			mine.AvailableCoal = 3;
			ConnectActionChecklist rail = new ConnectActionChecklist(true);
			Assert.True(Connect(rail, p.Cards[0], "Wigan", "Bolton", mine).Execute());
			rail.SetupFor2ndAction();
			// After SetupFor2ndAction a connect checklist restarts at step 0, and the second link
			// passes no card.
			Assert.Equal(0, rail.CurrentStep);
			Assert.True(Connect(rail, null, "Bolton", "Bury", mine).Execute());

			Assert.True(Connect(new ConnectActionChecklist(false), p.Cards[0], "Wigan", "Preston", mine).Execute());
			// IsEndActionNeeded is false for a fresh canal checklist and true for the rail one
			// after its two links.
			Assert.True(rail.IsEndActionNeeded());
			Assert.True(rail.CreateEndAction().Execute());
		}

		[Fact]
		public void DevelopChecklistDevelopsTwiceOrOnce()
		{
			gs.Actions = 2;
			Port port = Place<Port>(p, "Liverpool", 0);
			DevelopActionChecklist twice = new DevelopActionChecklist();
			Assert.True(Develop(twice, p.Cards[0], p.cottonMills.Peek(), port).Execute());
			twice.SetupFor2ndAction();
			// Unlike connect, the develop checklist resumes at step 1 for its second action.
			Assert.Equal(1, twice.CurrentStep);
			Assert.True(Develop(twice, null, p.coalMines.Peek(), port).Execute());

			Assert.True(Develop(new DevelopActionChecklist(), p.Cards[0], p.cottonMills.Peek(), port).Execute());
			Assert.True(twice.CreateEndAction().Execute());
		}

		[Fact]
		public void LoanPassAndDoubleBuildChecklists()
		{
			LoanActionChecklist loan = new LoanActionChecklist();
			Discard(loan, p.Cards[0]);
			loan.GetStep<LoanStep>().LoanAmount = 10;
			Assert.True(loan.CreateAction().Execute());
			PassActionChecklist pass = new PassActionChecklist();
			// The loan ended p's turn, so the pass uses the new current player's card.
			Discard(pass, GameLogic.CurrentPlayer().Cards[0]);
			Assert.True(pass.CreateAction().Execute());

			gs.Period = Periods.Rail;
			p.coalMines.Pop();
			DoubleActionBuildActionChecklist c = new DoubleActionBuildActionChecklist();
			c.GetStep<SelectBuildLocationStep>().BuildingSlotUnityID = Slot("Wigan", 1).UnityID;
			c.GetStep<SelectBuildLocationStep>().BuildingUnityID = p.coalMines.Peek().UnityID;
			c.GetStep<DiscardTwoCardsStep>().Card1UnityID = p.Cards[0].UnityID;
			c.GetStep<DiscardTwoCardsStep>().Card2UnityID = p.Cards[1].UnityID;
			Assert.True(c.CreateAction().Execute());
		}

		[Fact]
		public void SellCottonChecklistSellsFromHandAndBoard()
		{
			gs.Actions = 2;
			CottonMill[] mills = Mills(p);
			Port[] ports = Ports(p);

			SellCottonActionChecklist hand = new SellCottonActionChecklist(false);
			Assert.True(Sell(hand, p.Cards[0], mills[0], ports[0]).Execute());
			hand.SetupFor2ndAction();
			// The cotton checklist also resumes at step 1. Each sale uses a different mill and
			// port pair placed by Mills and Ports.
			Assert.Equal(1, hand.CurrentStep);
			Assert.True(Sell(hand, null, mills[1], ports[1]).Execute());
			Assert.True(hand.CreateEndAction().Execute());

			SellCottonActionChecklist board = new SellCottonActionChecklist(true);
			// Built with true, the checklist opens on the source step.
			Assert.IsType<SelectSellCottonSourceStep>(board.Steps[0]);
			Assert.True(Sell(board, p.Cards[0], mills[2], ports[2]).Execute());
		}

		static readonly string[] towns = { "Lancaster", "Preston", "Manchester" };

		internal static CottonMill[] Mills(Player p)
		{
			// Mills takes slot 2 in Lancaster and Preston and slot 0 in Manchester, and Ports
			// takes slot 0 and Manchester's slot 2, so no mill and port share a slot.
			return towns.Select(t => Place<CottonMill>(p, t, t == "Manchester" ? 0 : 2)).ToArray();
		}

		internal static Port[] Ports(Player p)
		{
			return towns.Select(t => Place<Port>(p, t, t == "Manchester" ? 2 : 0)).ToArray();
		}

		internal static T Place<T>(Player owner, string region, int slot) where T : Building
		{
			// Pops the owner's top tile of that type and sets it in the slot with no rule check.
			Building b = owner.GetStack(typeof(T)).Pop();
			Slot(region, slot).Building = b;
			return (T)b;
		}

		internal static BuildingSlot Slot(string region, int i) { return GameState.Instance.GetRegion(region).Slots[i]; }

		internal static Card Give(Player p, Card card)
		{
			p.Cards.Add(card);
			return card;
		}

		static void Discard(ActionChecklist c, Card card)
		{
			// A null card leaves the discard step untouched, as on a checklist's second action.
			if (card != null)
			{
				c.GetStep<DiscardCardStep>().CardUnityID = card.UnityID;
			}
		}

		static Action Connect(ConnectActionChecklist c, Card card, string r1, string r2, Building coal)
		{
			Discard(c, card);
			c.GetStep<SelectConnectLocationStep>().Region1UnityID = r1;
			c.GetStep<SelectConnectLocationStep>().Region2UnityID = r2;
			// The coal step is filled only when a source is given. The first canal link passes
			// none.
			if (coal != null)
			{
				c.GetStep<DeliverCoalStep>().CoalSourceUnityID = coal.UnityID;
			}
			return c.CreateAction();
		}

		static Action Develop(DevelopActionChecklist c, Card card, Building b, Building iron)
		{
			Discard(c, card);
			c.GetStep<DevelopStep>().BuildingUnityID = b.UnityID;
			c.GetStep<TakeIronStep>().IronSourceUnityID = iron.UnityID;
			return c.CreateAction();
		}

		static Action Sell(SellCottonActionChecklist c, Card card, Building mill, Building port)
		{
			Discard(c, card);
			c.GetStep<SelectSellCottonSourceStep>().CottonMillUnityID = mill.UnityID;
			c.GetStep<SelectSellCottonDestinationStep>().PortUnityID = port.UnityID;
			return c.CreateAction();
		}
	}
}
