/*
 * Plays tutorial chapters on a TutorialPresenter and checks the steps it goes through and the text
 * each shows. Open builds a text mesh and a presenter for a chapter and steps one frame. Fire
 * hands triggers to the presenter and Frames advances the engine loop by 0.02 seconds per frame,
 * and both call Record after each one. Steps that wait for real game actions are driven by Build
 * and Pass. AssertEveryStepOf requires that visited equals all of the chapter's states in enum
 * order, so a skipped, repeated or extra step fails; Dispose destroys the presenter and clears the
 * loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrassInternals;
using DalraRel;
using UnityEngine;
using Xunit;
using static Brass.Tests.ChecklistTests;
using static DalraRel.TutorialTrigger;

namespace Brass.Tests
{
	public class TutorialTests : IDisposable
	{
		TutorialPresenter presenter;
		tk2dTextMesh text;
		/// <summary>
		/// A state is added only when it differs from the last one, so several records within one
		/// step count once.
		/// </summary>
		List<TutorialState> visited = new List<TutorialState>();

		public void Dispose()
		{
			GameObject.Destroy(presenter.gameObject);
			EngineLoop.Clear();
		}

		// The screen's reports are fired; "pass", "coal" and "era" are real actions whose game triggers the presenter catches.
		[Theory]
		[InlineData(1, "TutorialStarted TutorialAdvanced*5")]
		[InlineData(3, "TutorialStarted TutorialAdvanced*3 BuildMenuOpened BuildingLocationSelected BuildingSpotSelected CardDiscarded CoalTransported ActionConfirmed TutorialAdvanced*5 DevelopmentActionStarted DevelopmentMenuOpened DevelopmentDetailsOpened IronPopoversOpened ComplexActionPopupAnimationCompleted DevelopmentMenuOpened DevelopmentDetailsOpened IronPopoversOpened ActionConfirmed pass")]
		[InlineData(4, "TutorialStarted TutorialAdvanced*6 SellCottonActionStarted CardDiscarded SellCottonSourceLocationSelected SellCottonSourceSelected SellCottonDestinationLocationSelected SellCottonDestinationSelected ComplexActionPopupAnimationCompleted SellCottonActionStarted SellCottonSourceLocationSelected SellCottonSourceSelected SellCottonDestinationLocationSelected SellCottonDestinationSelected ActionConfirmed PostActionAnimationEnded pass")]
		[InlineData(5, "TutorialStarted TutorialAdvanced*2 TakeLoanActionStarted CardDiscarded LoanAmountSelected ActionConfirmed PostActionAnimationEnded pass")]
		[InlineData(6, "era TutorialAdvanced*3 EndOfEraSummaryClosed TutorialAdvanced EndOfEraRetireConnectionsCompleted TutorialAdvanced EndOfEraScoreForBuildingsCompleted TutorialAdvanced EndOfEraCompleted")]
		[InlineData(7, "TutorialStarted TutorialAdvanced*3 BuildMenuOpened BuildingLocationSelected BuildingSpotSelected CardDiscarded CoalTransported ActionConfirmed coal TutorialAdvanced pass")]
		public void ChapterRunsThroughEveryStepOnAGame(int chapter, string triggers)
		{
			GameLogic.StartGame(2, 1);
			Open(chapter);
			// A token such as TutorialAdvanced*5 splits into a trigger and a repeat count; plain
			// names fire once, and the three lowercase words are carried out as game actions.
			foreach (string t in triggers.Split(' '))
			{
				string[] parts = t.Split('*');
				switch (t)
				{
					case "coal":
						// The coal mine sells its two cubes to the market and flips; the turn ends with it.
						GameState.Instance.CoalDemand = 2;
						Build(typeof(CoalMine), "Rochdale", 1);
						break;
					case "era":
						// From the last turn of the canal period, passes continue until the period
						// changes, which starts the end-of-era steps.
						GameState.Instance.GameTurn = GameLogic.GetTotalNumberOfTurns(2) - 1;
						while (GameState.Instance.Period == Periods.Canal)
						{
							Pass();
						}
						break;
					case "pass":
						Pass();
						break;
					default:
						Fire(Enum.Parse<TutorialTrigger>(parts[0]), parts.Length > 1 ? int.Parse(parts[1]) : 1);
						break;
				}
				// One frame after each token lets the presenter react to whatever the trigger or
				// the game action caused.
				Frames(1);
			}
			AssertEveryStepOf(chapter);
		}

		[Fact]
		public void ChapterTwoRunsOnAGameInThePlayersOrder()
		{
			GameLogic.StartGame(2, 1);
			Player first = GameLogic.CurrentPlayer();
			Open(2);
			// Chapter two mixes fired screen reports with real builds and a link, each followed by
			// a frame so the presenter sees the game's triggers.
			Fire(TutorialAdvanced, 7);
			Fire(BuildMenuOpened, BuildingLocationSelected, BuildingSpotSelected, CardDiscarded);
			Build(typeof(CottonMill), "Lancaster", 2);
			Frames(1);
			Fire(TutorialAdvanced, TutorialAdvanced, NewTurnPopupClosed, NewTurnPopupClosed);
			Build(typeof(CottonMill), "Preston", 2);
			Frames(1);
			// After both builds the turn is back with the player who started.
			Assert.Same(first, GameLogic.CurrentPlayer());

			Fire(NewTurnPopupClosed, TutorialAdvanced, TutorialAdvanced, TutorialAdvanced, ConnectionMenuOpened);
			// The connect checklist is filled as the screen fills it, with the first player's top
			// card and the two regions, and its action must succeed.
			ConnectActionChecklist link = new ConnectActionChecklist(false);
			link.GetStep<DiscardCardStep>().CardUnityID = first.Cards[0].UnityID;
			Fire(CardDiscarded);
			link.GetStep<SelectConnectLocationStep>().Region1UnityID = "Lancaster";
			link.GetStep<SelectConnectLocationStep>().Region2UnityID = "Preston";
			Fire(ConnectionLocationSelected, ConnectionSpotSelected, ActionConfirmed);
			Assert.True(link.CreateAction().Execute());
			Frames(1);
			Assert.Equal(TutorialState.C02S25, presenter.State);

			Fire(TutorialAdvanced, TutorialAdvanced, BuildMenuOpened, BuildingLocationSelected, BuildingSpotSelected, CardDiscarded, ActionConfirmed);
			Build(typeof(Port), "Preston", 0);
			Frames(1);
			AssertEveryStepOf(2);
		}

		[Fact]
		public void TriggerTheStepDoesNotTakeChangesNothing()
		{
			Open(1);
			// Triggers the first step does not expect leave the presenter on C01S01, still showing
			// its text.
			Fire(BuildMenuOpened, NewTurnDetected, EndOfEraStarted);
			Assert.Equal(new[] { TutorialState.C01S01 }, visited);
			Assert.Equal(Language.Get("C01S01", "Tutorial"), text.text);
		}

		void Open(int chapter)
		{
			text = new GameObject("Text").AddComponent<tk2dTextMesh>();
			presenter = new GameObject("Tutorial").AddComponent<TutorialPresenter>();
			// Chapter and text are set before the first frame, so the presenter starts with that
			// chapter and that mesh.
			presenter.chapter = chapter;
			presenter.text = text;
			Frames(1);
		}

		void Build(Type type, string town, int slot)
		{
			// Fills a build checklist as the screen would, with the slot, the player's top
			// building of that type and a newly given building card, and requires the action to
			// succeed.
			Player p = GameLogic.CurrentPlayer();
			BuildActionChecklist c = new BuildActionChecklist();
			c.GetStep<SelectBuildLocationStep>().BuildingSlotUnityID = Slot(town, slot).UnityID;
			c.GetStep<SelectBuildLocationStep>().BuildingUnityID = p.GetTopBuilding(type).UnityID;
			c.GetStep<DiscardCardStep>().CardUnityID = Give(p, new BuildingCard(type, 9)).UnityID;
			Assert.True(c.CreateAction().Execute());
		}

		static void Pass()
		{
			Player p = GameLogic.CurrentPlayer();
			Assert.True(new PassAction(p.Cards[0], p).Execute());
		}

		void Fire(TutorialTrigger trigger, int times)
		{
			// Fires the same trigger the given number of times, recording after each.
			Fire(Enumerable.Repeat(trigger, times).ToArray());
		}

		void Fire(params TutorialTrigger[] triggers)
		{
			foreach (TutorialTrigger t in triggers)
			{
				presenter.Fire(t);
				Record();
			}
		}

		void Frames(int n)
		{
			for (int i = 0; i < n; i++)
			{
				EngineLoop.Step(0.02f);
				Record();
			}
		}

		// Notes the step reached and checks that it shows its text (the steps without an Entering show none).
		void Record()
		{
			TutorialState s = presenter.State;
			if (visited.LastOrDefault() != s)
			{
				visited.Add(s);
			}
			if (s == TutorialState.Idle)
			{
				Assert.False(text.gameObject.activeSelf);
			}
			else if (typeof(TutorialPresenter).GetMethod(s + "Entering") != null)
			{
				Assert.True(text.gameObject.activeSelf);
				Assert.Equal(Language.Get(s.ToString(), "Tutorial"), text.text);
				Assert.NotEqual(s.ToString(), text.text);
			}
		}

		void AssertEveryStepOf(int chapter)
		{
			// Enum.GetValues lists the states in value order, so visited must match the chapter's
			// states in that order; the name prefix works for chapters 1 to 9.
			Assert.Equal(Enum.GetValues<TutorialState>().Where(s => s.ToString().StartsWith($"C0{chapter}S")), visited);
		}
	}
}
