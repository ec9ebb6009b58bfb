/*
 * Checks that game state survives XML round trips. After GameLogic.StartGame(2, 5), Script yields
 * a fixed sequence of actions. The first test writes those actions through ActionSerializer into
 * two XML batches, replays them from an ActionQueue on a new game and compares Snapshot strings.
 * The second test saves and reloads GameState after every action, and checks that the legality
 * results from Candidates stay the same and that the final save matches. The helpers read
 * GameState.Instance and the current player when they are called, so each lazily yielded action
 * sees the state left by the actions before it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using BrassInternals;
using Xunit;
using Action = BrassInternals.Action;

namespace Brass.Tests
{
	public class XmlTests
	{
		[Fact]
		public void ActionsReplayedThroughActionQueueLeaveTheSameState()
		{
			GameLogic.StartGame(2, 5);
			// Script is lazy, so every Hand, Top and Slot lookup inside it runs only after the
			// previous action has executed.
			foreach (Action a in Script(false))
			{
				Assert.True(a.Execute(), a.ToString());
			}
			List<Action> played = GameState.Instance.ActionsExecuted.ToList();
			string state = Snapshot();

			GameLogic.StartGame(2, 5);
			ActionQueue queue = new ActionQueue();
			// The first five actions and the rest go into two separate documents, so the queue has
			// to hand out actions from both in order.
			queue.Enqueue(WriteActions(played.Take(5)));
			queue.Enqueue(WriteActions(played.Skip(5)));
			// A null from Dequeue means both batches are used up.
			for (Action a = queue.Dequeue(); a != null; a = queue.Dequeue())
			{
				Assert.True(a.Execute(), a.ToString());
			}
			Assert.Equal(played.Count, GameState.Instance.ActionsExecuted.Count);
			Assert.Equal(state, Snapshot());
		}

		[Fact]
		public void GameSavedAndLoadedContinuesTheSame()
		{
			GameLogic.StartGame(2, 5);
			foreach (Action a in Script(true))
			{
				Assert.True(a.Execute(), a.ToString());
			}
			string played = Save();

			GameLogic.StartGame(2, 5);
			foreach (Action a in Script(true))
			{
				Assert.True(a.Execute(), a.ToString());
				string legal = Candidates();
				// Assert.Same expects deserializing to install the loaded state as
				// GameState.Instance, so every later action runs on the reloaded state.
				GameState loaded = (GameState)new XmlSerializer(typeof(GameState)).Deserialize(new StringReader(Save()));
				Assert.Same(loaded, GameState.Instance);
				Assert.Equal(legal, Candidates());
			}
			// A game reloaded after every action must save to exactly the same XML as the run
			// without reloads.
			Assert.Equal(played, Save());
		}

		static Player Cur => GameLogic.CurrentPlayer();

		static Region R(string name) => GameState.Instance.GetRegion(name);

		static BuildingSlot Slot(string region, int i) => R(region).Slots[i];

		/// <summary>
		/// This throws InvalidCastException if slot 0 of the region holds anything but a Port.
		/// </summary>
		static Port Border(string region) => (Port)Slot(region, 0).Building;

		/// <summary>
		/// This takes the first card whose UnityID contains the name; First throws if the current
		/// player holds no such card.
		/// </summary>
		static Card Hand(string name) => Cur.Cards.First(c => c.UnityID.Contains(name));

		static Building Top(Type t) => Cur.GetTopBuilding(t);

		// A canal period with every kind of action, then (with rail) passes to the rail period and two rail links
		static IEnumerable<Action> Script(bool rail)
		{
			yield return new BuildAction(Hand("Colne"), Cur, Top(typeof(CottonMill)), Slot("Colne", 0), null, null);
			yield return new TakeLoanAction(Hand("Barrow"), Cur, 10);
			yield return new DoubleActionBuildAction(Hand("Birkenhead"), Hand("Shipyard"), Cur, Top(typeof(CottonMill)), Slot("Bury", 0), null, null);
			yield return new SellCottonAction(Hand("Wigan"), Cur, (CottonMill)Slot("Colne", 0).Building, Border("Yorkshire"), true);
			yield return new EndComplexAction(Cur);
			yield return new DevelopAction(Hand("Burnley"), Cur, typeof(Shipyard), Border("Yorkshire"));
			yield return new EndComplexAction(Cur);
			yield return new BuildLinkAction(Hand("Macclesfield"), Cur, R("Colne"), R("Burnley"), null);
			yield return new PassAction(Cur.Cards[0], Cur);
			yield return new BuildAction(Hand("Warrington"), Cur, Top(typeof(CottonMill)), Slot("Warrington & Runcorn", 0), null, null);
			yield return new BuildAction(Hand("Liverpool"), Cur, Top(typeof(Port)), Slot("Liverpool", 0), null, null);
			yield return new PassAction(Cur.Cards[0], Cur);
			yield return new PassAction(Cur.Cards[0], Cur);
			yield return new BuildAction(Hand("Lancaster"), Cur, Top(typeof(Port)), Slot("Lancaster", 0), null, null);
			yield return new DevelopAction(Hand("Bury"), Cur, typeof(Shipyard), Border("Yorkshire"));
			yield return new EndComplexAction(Cur);
			yield return new PassAction(Cur.Cards[0], Cur);
			yield return new PassAction(Cur.Cards[0], Cur);
			yield return new BankrupcySellBuildingAction(Cur, Slot("Lancaster", 0).Building);
			// Once the canal part is done, actions are generated until the period changes: a
			// bankruptcy sale while a complex action is pending, and a pass otherwise.
			while (rail && GameState.Instance.Period == Periods.Canal)
			{
				yield return GameState.Instance.ComplexActionInProgress != null
					? new BankrupcySellBuildingAction(Cur, GameLogic.GetBuildingsOwnedBy(Cur)[0])
					: new PassAction(Cur.Cards[0], Cur);
			}
			if (rail)
			{
				yield return new BuildLinkAction(Cur.Cards[0], Cur, R("Rochdale"), R("Bury"), Border("Yorkshire"));
				// The second rail link is built with no card.
				yield return new BuildLinkAction(null, Cur, R("Bury"), R("Bolton"), Border("Yorkshire"));
			}
		}

		// The current player and which of a set of actions it may take
		static string Candidates()
		{
			Player p = Cur;
			// FirstOrDefault leaves the card null when the hand is empty, and every candidate
			// action below is then built with that null card.
			Card c = p.Cards.FirstOrDefault();
			Port port = Border("Yorkshire");
			List<Action> actions = new List<Action> {
				new PassAction(c, p), new TakeLoanAction(c, p, 30), new EndComplexAction(p),
				new DevelopAction(c, p, typeof(Port), port),
				new BuildLinkAction(c, p, R("Colne"), R("Burnley"), port),
				new BuildLinkAction(null, p, R("Bury"), R("Bolton"), port),
				new BuildAction(c, p, Top(typeof(CottonMill)), Slot("Colne", 1), null, null)
			};
			// Border ports are left out; for every other building a bankruptcy sale and a cotton
			// sale are checked, with the mill argument null when the building is not a CottonMill.
			foreach (Building b in GameState.Instance.Regions.SelectMany(r => r.Slots).Select(s => s.Building).Where(b => b != null && !(b is BorderPort)))
			{
				actions.Add(new BankrupcySellBuildingAction(p, b));
				actions.Add(new SellCottonAction(c, p, b as CottonMill, port, true));
			}
			// The result is the player's colour followed by one True/False for each candidate, in
			// list order.
			return p.Color + string.Join(",", actions.Select(a => a.IsLegal()));
		}

		static string WriteActions(IEnumerable<Action> actions)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(ActionSerializer));
			StringWriter text = new StringWriter();
			using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { Indent = true }))
			{
				// Each action is cast to ActionSerializer and written as one child of a single
				// "actions" root element.
				writer.WriteStartElement("actions");
				foreach (Action a in actions)
				{
					serializer.Serialize(writer, (ActionSerializer)a);
				}
				writer.WriteEndElement();
			}
			return text.ToString();
		}

		static string Save()
		{
			StringWriter text = new StringWriter();
			new XmlSerializer(typeof(GameState)).Serialize(text, GameState.Instance);
			return text.ToString();
		}

		static string Snapshot()
		{
			GameState gs = GameState.Instance;
			// The snapshot lists each player's colour, cash, VP and cards, then every slot's
			// building and its owner.
			return string.Join(";", gs.Players.Select(p => p.Color + " " + p.Cash + " " + p.VP + " " + string.Join(",", p.Cards)))
				+ string.Join(";", gs.Regions.SelectMany(r => r.Slots).Select(s => s.Building + " " + s.Building?.owner));
		}
	}
}
