/*
 * Defines the cotton mill building, built only through Create, which maps tech levels 1 to 4 to
 * fixed stats.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using UnityEngine;

namespace BrassInternals {
[Serializable]
public class CottonMill : Building
{
	private CottonMill(
		int techLvl, int price, int income, int VP, bool needsCoal, bool needsIron, Player owner, int instance
	): base(techLvl, price, income, VP, needsCoal, needsIron, owner, instance)
	{}

	private CottonMill() {}

	/// <summary>
	/// Create a CottonMill with the specified values.
	/// </summary>
	/// <param name="techLvl">Tech level.</param>
	/// <param name="owner">Owner.</param>
	/// <param name="instance">Instance.</param>
	public static CottonMill Create(int techLvl, Player owner, int instance) {
		// Arguments run tech, price, income, VP, needsCoal, needsIron: level 1 needs neither,
		// level 2 coal, levels 3 and 4 both; any other level returns null.
		switch (techLvl) {
		case 1: return new CottonMill(1, 12, 5, 3, false, false, owner, instance);
		case 2: return new CottonMill(2, 14, 4, 5, true, false, owner, instance);
		case 3: return new CottonMill(3, 16, 3, 9, true, true, owner, instance);
		case 4: return new CottonMill(4, 18, 2, 12, true, true, owner, instance);
		default: return null;
		}
	}

	}
}
