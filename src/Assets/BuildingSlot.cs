/*
 * Models one building site in a region: the building types it accepts, the building standing on
 * it, and its UnityID. Create checks the accepted types, Init ties the slot to its region and
 * builds the ID, and the Building setter reports each placement or removal through
 * GameStateEvents.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using UnityEngine;

namespace BrassInternals
{
[Serializable]
[XmlInclude(typeof(Building))]
[XmlInclude(typeof(CoalMine))]
[XmlInclude(typeof(Type))]
public class BuildingSlot : IXmlSerializable, IUnityObject
{
	/* Attributes */
	string unityID;
	Region parentRegion;
	Building building;

	private BuildingSlot(Type[] buildingTypes)
	{
		ValidBuildings = buildingTypes;
	}

	private BuildingSlot() {}

	/// <summary>
	/// Returns null if any type is not a subclass of Building; an empty array passes and yields a
	/// slot that accepts nothing.
	/// </summary>
	public static BuildingSlot Create(Type[] buildingTypes)
	{
		foreach (Type curType in buildingTypes) {
			if (!curType.IsSubclassOf(typeof(Building))) {
				return null;
			}
		}
		return new BuildingSlot(buildingTypes);
	}

	/// <summary>
	/// Example: a region named R, ValidBuildings {CottonMill, Port} and slotInstance 2 give
	/// BuildingSlot_R_CottonMill_Port_Instance2. ReadXml sets neither field, so both stay null
	/// until this runs.
	/// </summary>
	public void Init(Region r, int slotInstance)
	{
		parentRegion = r;
		unityID = "BuildingSlot_" + r.Name;
		foreach (Type t in ValidBuildings) {
			unityID += "_" + t.Name;
		}
		unityID += "_Instance" + slotInstance;
	}
	
	/* Member functions */
	#region Member functions
	public bool CanBuild(Type bType)
	{
		// Matches exact types only, so a BorderPort does not match a slot that lists Port.
		foreach (Type t in ValidBuildings) {
			if (t.Equals(bType)) {
				return true;
			}
		}
		return false; // No match found
	}
		
	public Region GetRegion()
	{
		return parentRegion;
	}
	#endregion

	/* Properties */
	#region Properties
	public Building Building 
	{ 
		get { 
			return building; 
		}
		set { 
			// Clearing an occupied slot raises the retired event; assigning any building raises
			// the built event, with no retired event for a building it replaces.
			if (value == null && building != null) {
				GameStateEvents.OnBuildingRetired(building, this);
			}
			building = value;
			if (value != null) {
				GameStateEvents.OnBuildingBuilt(value, this); 
			}
		}
	}
		
	public Type[] ValidBuildings { get; set; }
		
	public string UnityID {
		get {
			return unityID;
		}
	}
	#endregion
		
	public XmlSchema GetSchema() {
		return null;
	}
		
	public void ReadXml(XmlReader reader) {
		List<Type> validBuildings = new List<Type>();
		// Reads the outer BuildingSlot element itself, which WriteXml leaves to the calling
		// serializer; names resolve within BrassInternals, and assigning Building raises the built
		// event.
		reader.ReadStartElement ("BuildingSlot");
			reader.ReadStartElement("ValidBuildings");
				while (reader.IsStartElement("BuildingType")) {
				validBuildings.Add(Type.GetType("BrassInternals." + reader.ReadElementString()));
				}
			reader.ReadEndElement();
			ValidBuildings = validBuildings.ToArray();
			
			XmlSerializer bSerializer = new XmlSerializer (typeof(Building));
			Building = (Building)bSerializer.Deserialize(reader);
		reader.ReadEndElement ();
	}
		
	public void WriteXml(XmlWriter writer) {
		writer.WriteStartElement("ValidBuildings");
			foreach (Type t in ValidBuildings) {
				writer.WriteElementString ("BuildingType", t.Name);
		}
		writer.WriteEndElement();
			
			/* Write Building */
			XmlSerializer bSerializer = new XmlSerializer (typeof(Building));
			bSerializer.Serialize (writer, Building);
		}
	}
}
