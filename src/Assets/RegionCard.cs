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

	Region targetRegion;
	string targetRegionName;

	/// <summary>
	/// A card read from XML finds its region by name when first asked: the cards in the players' hands
	/// are read before the regions.
	/// </summary>
	[XmlIgnore]
	public Region TargetRegion {
		get {
			// While no region has been found, each read repeats the lookup.
			if (targetRegion == null && targetRegionName != null) {
				targetRegion = GameState.Instance.GetRegion(targetRegionName);
			}
			return targetRegion;
		}
		internal set {
			targetRegion = value;
		}
	}

	/// <summary>
	/// The XML form of TargetRegion: the region's name.
	/// </summary>
	[XmlElement("TargetRegion")]
	public string TargetRegionName {
		get {
			// Reads through TargetRegion, so writing a card from XML resolves its name first.
			return TargetRegion.Name;
		}
		set {
			targetRegionName = value;
		}
	}

	public override string UnityID {
		get {
			if (unityID == null) {
				// The ID is built once, e.g. "RegionCard_<region>_Instance0".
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
