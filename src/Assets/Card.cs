/*
 * Abstract base for playing cards: holds the instance number and a cached UnityID, which
 * subclasses build and ToString returns.
 */
using System;
using System.Xml.Serialization;

namespace BrassInternals {
[Serializable]
[XmlInclude(typeof(BuildingCard))]
[XmlInclude(typeof(RegionCard))]
public abstract class Card : IUnityObject {
	protected int instance;
	protected string unityID;

	protected Card() { }

	protected Card(int instance) {
		this.instance = instance;
	}

	public override string ToString() {
		return UnityID;
	}

	public abstract string UnityID { get; set; }
}

}
