using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using UnityEngine;

namespace BrassInternals {
[Serializable]
public class IronWorks : Building, IIronSource, IIronSourceInternal
{
	/// <summary>
	/// Initializes a new instance of the <see cref="BrassInternals.IronWorks"/> class.
	/// </summary>
	/// <param name="techLvl">Tech level.</param>
	/// <param name="price">Price in pounds.</param>
	/// <param name="income">Income level.</param>
	/// <param name="VP">Victory Points.</param>
	/// <param name="owner">Owner.</param>
	/// <param name="instance">Instance.</param>
	/// <param name="availableIron">Available iron.</param>
	private IronWorks(
		int techLvl, int price, int income, int VP, Player owner, int instance, int availableIron
	): base(techLvl, price, income, VP, true, false, owner, instance)
	{
		// The base is passed true for needing coal and false for iron, so iron works always need
		// coal.
		AvailableIron = availableIron;
	}

	private IronWorks() {}

	/// <summary>
	/// Each call removes one cube and throws once the works are empty, so check HasIron first.
	/// </summary>
	void IIronSourceInternal.BurnIron () {
		if (AvailableIron <= 0) {
			throw new Exception("Iron works is empty!");
		}
		
		AvailableIron--;
	}
	
	/// <summary>
	/// Create a IronWorks with the specified values.
	/// </summary>
	public static IronWorks Create(int techLvl, Player owner, int instance) {
		// The arguments are tech level, price, income, VP, owner, instance and starting iron.
		// Level 1 costs 5, gives income 3 and 3 VP, and starts with 4 iron. Level 4 costs 12,
		// gives income 1 and 9 VP, and starts with 6 iron. Any other level returns null.
		switch (techLvl) {
		case 1: return new IronWorks(1, 5, 3, 3, owner, instance, 4);
		case 2: return new IronWorks(2, 7, 3, 5, owner, instance, 4);
		case 3: return new IronWorks(3, 9, 2, 7, owner, instance, 5);
		case 4: return new IronWorks(4, 12, 1, 9, owner, instance, 6);
		default: return null;
		}
	}
	
	/// <summary>
	/// Gets a value indicating whether this building has enough iron available
	/// </summary>
	/// <value><c>true</c> if there is iron available; otherwise, <c>false</c>.</value>
	public bool HasIron { get { return AvailableIron > 0; } }
	
	/// <summary>
	/// How much iron has been put into this iron works?
	/// </summary>
	/// <value>The iron level.</value>
	public int AvailableIron { get; set; }

	/// <summary>
	/// Get the price of n iron in this iron works. 
	/// </summary>
	/// <returns>The price of amount iron in pounds.</returns>
	/// <param name="amount">Amount.</param>
	public int IronPrice (int amount)
	{
		return 0;
	}
}
}
