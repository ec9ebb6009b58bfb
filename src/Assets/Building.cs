using System;
using System.Linq;
using System.Xml.Serialization;

namespace BrassInternals {
/// <summary>
/// An industry tile: its level, price, income, victory points, what it needs to be built and its owner.
/// </summary>
[Serializable]
[XmlInclude(typeof(CottonMill))]
[XmlInclude(typeof(CoalMine))]
[XmlInclude(typeof(IronWorks))]
[XmlInclude(typeof(Port))]
[XmlInclude(typeof(BorderPort))]
[XmlInclude(typeof(Shipyard))]
public abstract class Building : IUnityObject
{
	public int techLvl;
	public int price;
	public int income;
	public int VP;
	public bool needsCoal;
	public bool needsIron;
	[XmlIgnore]
	public Player owner;
	public int instance;
	public bool flipped;
	protected string unityID;

	protected Building() {}

	protected Building(
		int techLvl, int price, int income, int VP, bool needsCoal, bool needsIron, Player owner, int instance
	) {
		this.techLvl = techLvl;
		this.price = price;
		this.income = income;
		this.VP = VP;
		this.needsCoal = needsCoal;
		this.needsIron = needsIron;
		this.owner = owner;
		this.instance = instance;
	}

	/// <summary>
	/// The XML form of the owner: its Color, found on read among the players of GameState.Instance.
	/// </summary>
	[XmlElement("owner")]
	public string OwnerColor {
		get {
			return owner != null ? owner.Color : null;
		}
		set {
			owner = GameState.Instance.Players.FirstOrDefault(p => p.Color == value);
		}
	}

	protected string getUnityIDSuffix() {
		return "_Level" + techLvl + "_Instance" + instance;
	}

	public virtual string UnityID {
		get {
			if (unityID == null) {
				unityID = this.GetType().Name + "_" + (owner != null ? owner.Color : "None") + getUnityIDSuffix();
			}
			return unityID;
		}
	}

	/// <summary>
	/// Can this building be built in a particular period? Level 0 never, level 1 only in the canal period.
	/// </summary>
	public virtual bool CanBuildInPeriod(Periods period) {
		return techLvl > 1 || techLvl == 1 && period == Periods.Canal;
	}

	/// <summary>
	/// The slot of the board that holds this building, or null.
	/// </summary>
	public BuildingSlot GetBuildingSlot() {
		foreach (Region r in GameState.Instance.Regions) {
			foreach (BuildingSlot slot in r.Slots) {
				if (slot.Building == this) {
					return slot;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Flips the building: its owner's income track moves up by the building's income.
	/// </summary>
	internal void Flip() {
		flipped = true;
		owner.IncomeTrackPosition += income;
		GameStateEvents.OnBuildingFlipped(this);
	}

	public override string ToString() {
		return UnityID;
	}
}
}
