using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using UnityEngine;

namespace BrassInternals {
[Serializable]
public class RegionCard : Card {
	protected RegionCard() { }

	public RegionCard(Region r, int instance) 
	: base(instance) 
	{
		TargetRegion = r;
	}

	[XmlIgnore]
	public Region TargetRegion { get; internal set; }

	public override string UnityID {
		get {
			if (unityID == null) {
				unityID = "RegionCard_" + TargetRegion.Name + "_Instance" + instance;
			}
			return unityID;
		}
		set {
			unityID = value;
		}
	}
}

}
