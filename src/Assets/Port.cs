using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using UnityEngine;

namespace BrassInternals {
[Serializable]
[XmlType("Port")]
public class Port : Building, ICoalSource, ICoalSourceInternal, IIronSource, IIronSourceInternal
{
	/// <summary>
	/// Initializes a new instance of the <see cref="BrassInternals.Port"/> class.
	/// </summary>
	/// <param name="techLvl">Tech level.</param>
	/// <param name="price">Price in pounds.</param>
	/// <param name="income">Income level.</param>
	/// <param name="VP">Victory Points.</param>
	/// <param name="owner">Owner.</param>
	/// <param name="instance">Instance.</param>
	protected Port(
		int techLvl, int price, int income, int VP, Player owner, int instance
	): base(techLvl, price, income, VP, false, false, owner, instance)
	{}

	protected Port() {}

	void ICoalSourceInternal.BurnCoal ()
	{
		// A port never runs out. Burning coal only raises the game-wide demand, which sets the
		// price for two cubes.
		GameState.Instance.CoalDemand++;
	}

	/// <summary>
	/// Create a Port with the specified values.
	/// </summary>
	public static Port Create (int techLvl, Player owner, int instance)
	{
		// Ports need neither coal nor iron to build. Level 1 costs 6 and gives 2 VP, and level 4
		// costs 9 and gives 9 VP. Any other level returns null.
		switch (techLvl) {
		case 1: return new Port(1, 6, 3, 2, owner, instance);
		case 2: return new Port(2, 7, 3, 4, owner, instance);
		case 3: return new Port(3, 8, 4, 6, owner, instance);
		case 4: return new Port(4, 9, 4, 9, owner, instance);
		default: return null;
		}
	}
	
	/// <summary>
	/// Gets a value indicating whether this building has enough coal available
	/// </summary>
	/// <value><c>true</c> if there is coal available; otherwise, <c>false</c>.</value>
	public bool HasCoal { get { return true; } }

	/// <summary>
	/// Always reports 8, matching HasCoal always being true.
	/// </summary>
	public int AvailableCoal {
		get { return 8; }
	}

	/// <summary>
	/// Get the price of n coal in this port. 
	/// </summary>
	/// <returns>The price of amount coal in pounds.</returns>
	/// <param name="amount">Amount.</param>
	public int CoalPrice(int amount) {
		// Only 1 or 2 cubes are allowed. One uses GameState.CoalPrice, while two return CoalDemand
		// + 2, e.g. a demand of 3 gives 5.
		if (amount < 1 || amount > 2) {
			throw new System.Exception("Invalid amount!");
		}
		
		return amount == 1 ? GameState.Instance.CoalPrice : GameState.Instance.CoalDemand + 2;
	}
	
	public void BurnIron()
	{
		// As with coal, buying raises demand instead of using up a stock.
		GameState.Instance.IronDemand++;
	}
	
	/// <summary>
	/// Gets a value indicating whether this building has enough iron available
	/// </summary>
	/// <value><c>true</c> if there is iron available; otherwise, <c>false</c>.</value>
	public bool HasIron { get { return true; } }

	public int AvailableIron { 
		get { return 8; }
	}
	
	/// <summary>
	/// Get the price of n iron in this port. 
	/// </summary>
	/// <returns>The price of amount iron in pounds.</returns>
	/// <param name="amount">Amount.</param>
	public int IronPrice(int amount) 
	{
		if (amount < 1 || amount > 2) {
			throw new System.Exception("Invalid amount!");
		}
		
		// An amount of 2 returns IronDemand + 2, e.g. a demand of 1 gives 3.
		return amount == 1 ? GameState.Instance.IronPrice : GameState.Instance.IronDemand + 2;
	}

}
}
