using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using UnityEngine;

namespace BrassInternals {
[Serializable]
public class BuildingCard : Card {
	protected BuildingCard() {}

	public BuildingCard(Type buildingType, int instance) 
	: base(instance)
	{
		BuildingType = buildingType;
	}

	[XmlIgnore]
	public Type BuildingType { get; internal set; }

	public override string UnityID {
		get {
			if (unityID == null) {
				unityID = "BuildingCard_" + BuildingType.Name + "_Instance" + instance;
			}
			return unityID;
		}
		set {
			unityID = value;
		}
	}
}

}
