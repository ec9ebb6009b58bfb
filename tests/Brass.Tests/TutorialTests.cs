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
		List<TutorialState> visited = new List<TutorialState>();

		public void Dispose()
		{
			GameObject.Destroy(presenter.gameObject);
			EngineLoop.Clear();
		}

		[Theory]
		[InlineData(1, "TutorialStarted TutorialAdvanced*5")]
		[InlineData(3, "TutorialStarted TutorialAdvanced*3 BuildMenuOpened BuildingLocationSelected BuildingSpotSelected CardDiscarded CoalTransported ActionConfirmed TutorialAdvanced*5 DevelopmentActionStarted DevelopmentMenuOpened DevelopmentDetailsOpened IronPopoversOpened ComplexActionPopupAnimationCompleted DevelopmentMenuOpened DevelopmentDetailsOpened IronPopoversOpened ActionConfirmed NewTurnDetected")]
		[InlineData(4, "TutorialStarted TutorialAdvanced*6 SellCottonActionStarted CardDiscarded SellCottonSourceLocationSelected SellCottonSourceSelected SellCottonDestinationLocationSelected SellCottonDestinationSelected ComplexActionPopupAnimationCompleted SellCottonActionStarted SellCottonSourceLocationSelected SellCottonSourceSelected SellCottonDestinationLocationSelected SellCottonDestinationSelected ActionConfirmed PostActionAnimationEnded NewTurnDetected")]
		[InlineData(5, "TutorialStarted TutorialAdvanced*2 TakeLoanActionStarted CardDiscarded LoanAmountSelected ActionConfirmed PostActionAnimationEnded NewTurnDetected")]
		[InlineData(6, "EndOfEraStarted TutorialAdvanced*3 EndOfEraSummaryClosed TutorialAdvanced EndOfEraRetireConnectionsCompleted TutorialAdvanced EndOfEraScoreForBuildingsCompleted TutorialAdvanced EndOfEraCompleted")]
		[InlineData(7, "TutorialStarted TutorialAdvanced*3 BuildMenuOpened BuildingLocationSelected BuildingSpotSelected CardDiscarded CoalTransported ActionConfirmed FlippingDetected TutorialAdvanced NewTurnDetected")]
		public void ChapterRunsThroughEveryStepOnItsTriggers(int chapter, string triggers)
		{
			Open(chapter);
			foreach (string t in triggers.Split(' '))
			{
				string[] times = t.Split('*');
				for (int i = times.Length > 1 ? int.Parse(times[1]) : 1; i > 0; i--)
				{
					Fire(Enum.Parse<TutorialTrigger>(times[0]));
				}
			}
			AssertEveryStepOf(chapter);
		}

		[Fact]
		public void ChapterTwoRunsOnAGame()
		{
			GameLogic.StartGame(2, 1);
			Player first = GameLogic.CurrentPlayer();
			Open(2);
			Fire(TutorialAdvanced, 7);
			Fire(BuildMenuOpened, BuildingLocationSelected, BuildingSpotSelected);
			Build(typeof(CottonMill), "Lancaster", 2);
			Frames(3);
			Fire(TutorialAdvanced, TutorialAdvanced, NewTurnPopupClosed, NewTurnPopupClosed);
			Build(typeof(CottonMill), "Preston", 2);
			Frames(3);
			Assert.Same(first, GameLogic.CurrentPlayer());
			Fire(NewTurnPopupClosed, TutorialAdvanced, TutorialAdvanced, TutorialAdvanced, ConnectionMenuOpened);

			ConnectActionChecklist link = new ConnectActionChecklist(false);
			link.GetStep<DiscardCardStep>().CardUnityID = first.Cards[0].UnityID;
			link.GetStep<SelectConnectLocationStep>().Region1UnityID = "Lancaster";
			link.GetStep<SelectConnectLocationStep>().Region2UnityID = "Preston";
			Assert.True(link.CreateAction().Execute());
			// The game reports one thing a frame: the card first, then (after the screen's reports) the confirmation.
			Frames(1);
			Fire(ConnectionLocationSelected, ConnectionSpotSelected);
			Frames(1);

			Fire(TutorialAdvanced, TutorialAdvanced, BuildMenuOpened, BuildingLocationSelected, BuildingSpotSelected);
			Build(typeof(Port), "Preston", 0);
			Frames(3);
			AssertEveryStepOf(2);
		}

		[Fact]
		public void TriggerTheStepDoesNotTakeChangesNothing()
		{
			Open(1);
			Fire(BuildMenuOpened, NewTurnDetected, EndOfEraStarted);
			Assert.Equal(new[] { TutorialState.C01S01 }, visited);
			Assert.Equal(Language.Get("C01S01", "Tutorial"), text.text);
		}

		void Open(int chapter)
		{
			text = new GameObject("Text").AddComponent<tk2dTextMesh>();
			presenter = new GameObject("Tutorial").AddComponent<TutorialPresenter>();
			presenter.chapter = chapter;
			presenter.text = text;
			Frames(1);
		}

		void Build(Type type, string town, int slot)
		{
			Player p = GameLogic.CurrentPlayer();
			BuildActionChecklist c = new BuildActionChecklist();
			c.GetStep<SelectBuildLocationStep>().BuildingSlotUnityID = Slot(town, slot).UnityID;
			c.GetStep<SelectBuildLocationStep>().BuildingUnityID = p.GetTopBuilding(type).UnityID;
			c.GetStep<DiscardCardStep>().CardUnityID = Give(p, new BuildingCard(type, 9)).UnityID;
			Assert.True(c.CreateAction().Execute());
		}

		void Fire(TutorialTrigger trigger, int times)
		{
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
			if (s != TutorialState.Idle && typeof(TutorialPresenter).GetMethod(s + "Entering") != null)
			{
				Assert.True(text.gameObject.activeSelf);
				Assert.Equal(Language.Get(s.ToString(), "Tutorial"), text.text);
				Assert.NotEqual(s.ToString(), text.text);
			}
		}

		void AssertEveryStepOf(int chapter)
		{
			Assert.Equal(Enum.GetValues<TutorialState>().Where(s => s.ToString().StartsWith($"C0{chapter}S")), visited);
		}
	}
}
