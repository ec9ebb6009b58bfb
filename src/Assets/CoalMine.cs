using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using UnityEngine;

namespace BrassInternals {
[Serializable]
[XmlType("CoalMine")]
public class CoalMine : Building, ICoalSource, ICoalSourceInternal
{
	/// <summary>
	/// Initializes a new instance of the <see cref="BrassInternals.CoalMine"/> class.
	/// </summary>
	/// <param name="techLvl">Tech level.</param>
	/// <param name="price">Price in pounds.</param>
	/// <param name="income">Income level.</param>
	/// <param name="VP">Victory Points.</param>
	/// <param name="needsIron">If set to <c>true</c> needs iron.</param>
	/// <param name="owner">Owner.</param>
	/// <param name="instance">Instance.</param>
	/// <param name="availableCoal">Available coal.</param>
	private CoalMine(
		int techLvl, int price, int income, int VP, bool needsIron, Player owner, int instance, int availableCoal
	): base(techLvl, price, income, VP, false, needsIron, owner, instance)
	{
		// The base is passed false for needing coal, so a coal mine never needs coal to be built.
		AvailableCoal = availableCoal;
	}

	private CoalMine() {}

	/// <summary>
	/// Each call removes one cube and throws once the mine is empty, so check HasCoal first.
	/// </summary>
	void ICoalSourceInternal.BurnCoal () {
		if (AvailableCoal <= 0) {
			throw new Exception("Coal mine is empty!");
		}

		AvailableCoal--;
	}

	/// <summary>
	/// Create a CoalMine with the specified values.
	/// </summary>
	/// <param name="techLvl">Tech level.</param>
	/// <param name="owner">Owner.</param>
	/// <param name="instance">Instance.</param>
	public static CoalMine Create(
		int techLvl, Player owner, int instance
	) {
		// The arguments are tech level, price, income, VP, needs iron, owner, instance and
		// starting coal. Level 1 costs 5, gives income 4 and 1 VP, and starts with 2 coal. Levels
		// 3 and 4 need iron. Any other level returns null.
		switch (techLvl) {
		case 1: return new CoalMine(1, 5, 4, 1, false, owner, instance, 2);
		case 2: return new CoalMine(2, 7, 7, 2, false, owner, instance, 3);
		case 3: return new CoalMine(3, 8, 6, 3, true, owner, instance, 4);
		case 4: return new CoalMine(4, 10, 5, 4, true, owner, instance, 5);
		default: return null;
		}
	}
	
	/// <summary>
	/// Gets a value indicating whether this building has enough coal available
	/// </summary>
	/// <value><c>true</c> if there is coal available; otherwise, <c>false</c>.</value>
	public bool HasCoal { get { return AvailableCoal > 0; } }

	/// <summary>
	/// Get the price of n coal in this coal mine. 
	/// </summary>
	/// <returns>The price of amount coal in pounds.</returns>
	/// <param name="amount">Amount.</param>
	public int CoalPrice(int amount) {
		return 0;
	}

	/// <summary>
	/// How much coal has been put into this coal mine?
	/// </summary>
	/// <value>The coal level.</value>
	public int AvailableCoal { get; set; }
}
}
