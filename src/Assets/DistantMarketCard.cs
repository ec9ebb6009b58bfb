/*
 * Card carrying a single integer, Change, set at construction or assigned later.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using UnityEngine;

namespace BrassInternals {
[Serializable]
public class DistantMarketCard {
	public DistantMarketCard(int change) {
		Change = change;
	}

	private DistantMarketCard() { }

	public int Change { 
		get;
		set;
	}
}
}
