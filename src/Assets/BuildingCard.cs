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

	/// <summary>
	/// The XML form of BuildingType: the name of the type, in the namespace BrassInternals.
	/// </summary>
	[XmlElement("BuildingType")]
	public string BuildingTypeName {
		get {
			return BuildingType.Name;
		}
		set {
			// The value must be a bare type name from BrassInternals. Type.GetType returns null
			// for a name it cannot find, which leaves BuildingType null.
			BuildingType = Type.GetType("BrassInternals." + value);
		}
	}

	public override string UnityID {
		get {
			if (unityID == null) {
				// The ID is built once and then cached, e.g. "BuildingCard_CottonMill_Instance2".
				// The setter replaces it.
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
