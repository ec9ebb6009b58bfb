using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using UnityEngine;

namespace BrassInternals
{
[Serializable]
[XmlType("Shipyard")]
public class Shipyard: Building
{
	/// <summary>
	/// Initializes a new instance of the <see cref="BrassInternals.Shipyard"/> class.
	/// </summary>
	/// <param name="techLvl">Tech level.</param>
	/// <param name="price">Price in pounds.</param>
	/// <param name="income">Income level.</param>
	/// <param name="VP">Victory Points.</param>
	/// <param name="owner">Owner.</param>
	/// <param name="instance">Instance.</param>
	private Shipyard(
		int techLvl, int price, int income, int VP, Player owner, int instance
	): base(techLvl, price, income, VP, true, true, owner, instance)
	{}

	private Shipyard() {}
	
	/// <summary>
	/// Create a Shipyard with the specified values.
	/// </summary>
	public static Shipyard Create(int techLvl, Player owner, int instance) {
		// Shipyards need both coal and iron. Level 0 costs nothing and gives no income or VP,
		// level 1 costs 16 and level 2 costs 25. Any other level returns null.
		switch (techLvl) {
		case 0: return new Shipyard(0, 0, 0, 0, owner, instance); //Born Shipyard
		case 1: return new Shipyard(1, 16, 2, 10, owner, instance);
		case 2: return new Shipyard(2, 25, 1, 18, owner, instance);
		default: return null;
			}
		}

	/// <summary>
	/// Can this shipyard be built in a particular period?
	/// </summary>
	/// <returns><c>true</c> if this instance can build in period the specified period; otherwise, <c>false</c>.</returns>
	/// <param name="period">Period.</param>
	public override bool CanBuildInPeriod (Periods period)
	{
		//The tech level 2 shipyard cannot be built in canal periods:
		if (period == Periods.Canal && techLvl > 1) {
			return false;
		} else {
			// Levels 0 and 1, and any period other than canal, fall back to the base rules.
			return base.CanBuildInPeriod (period);
		}
	}
	}
}
