using System.Collections.Generic;
using System.Linq;
using BrassInternals;
using Xunit;

namespace Brass.Tests
{
	public class CoreTests
	{
		[Fact]
		public void StartGameSetsUpPlayersBoardAndFirstTurn()
		{
			GameLogic.StartGame(3, 7);
			GameState gs = GameState.Instance;

			Assert.Equal(3, gs.Players.Length);
			Assert.All(gs.Players, p => Assert.Equal(30, p.Cash));
			Assert.All(gs.Players, p => Assert.Equal(8, p.Cards.Count));
			Assert.Equal(22, gs.Regions.Length);
			Assert.Equal(3, gs.Regions.OfType<BorderRegion>().Count());
			Assert.All(gs.Regions.OfType<BorderRegion>(), r => Assert.IsType<BorderPort>(r.Slots[0].Building));
			Assert.Equal("BuildingSlot_Bolton_CottonMill_Instance0", gs.GetRegion("Bolton").Slots[0].UnityID);
			Assert.NotNull(gs.GetRegion("Liverpool").GetConnectionTo(gs.GetRegion("Birkenhead")));
			Assert.Equal(Periods.Canal, gs.Period);
			Assert.Equal(1, gs.Actions);
			Assert.Same(gs.Players[0], GameLogic.CurrentPlayer());
		}
	}
}
