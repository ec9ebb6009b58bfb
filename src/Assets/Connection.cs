/*
 * Links pairs of regions with connections typed by bit flags, and keeps static breadth-first route
 * tables over them. Every connection, built or read from XML, adds itself to both end regions'
 * Connections and to allConnections. InitRoutes needs GameState.Instance.Regions filled; it and
 * UpdateCurrentRoutes call CreateRoutes once per region.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BrassInternals {

public static class ConnectionTypes {
	/// <summary>
	/// Values are bit masks tested by IsType: 3 sets both the canal and rail bits, 7 sets those
	/// plus one more, and 8 shares no bit with the others.
	/// </summary>
	public static readonly int
		Canal           = 1,
		Rail            = 2,
		CanalOrRail     = 3,
		Border          = 7,
		BirkenheadFerry = 8
			;
}

public class Connection : IXmlSerializable, IUnityObject {

	/// <summary>
	/// Stores the list of routes for each region along canal only or rail only routes.
	/// </summary>
	public static Dictionary<Region, List<Region>[]> allCanalRoutes;
	/// <summary>
	/// Keyed by source region; each array is indexed by destination region index, holding null when
	/// unreachable and an empty list for the source itself.
	/// </summary>
	public static Dictionary<Region, List<Region>[]> allRailRoutes;
	public static Dictionary<Region, List<Region>[]> currentRoutes;

	int connectionType;
	Region r1, r2;
	Player owner;

	public Connection(int type, Region r1, Region r2) {

		this.connectionType = type;

		this.r1 = r1;
		this.r2 = r2;
		r1.Connections.Add(this);
		r2.Connections.Add(this);
		allConnections.Add(this);
	}

	private Connection() {}
	
	public static List<Connection> allConnections = new List<Connection>();

	/// <summary>
	/// Breadth-first search: f holds hop counts (-1 unreached), p the predecessor index. Example on
	/// a chain A-B-C from A: f = 0,1,2 and p = -1,0,1; walking back from C adds C, then B, stops at
	/// A where f is 0, and reversing gives [B, C], so routes omit the start.
	/// </summary>
	private static List<Region>[] CreateRoutes(Region from, int type, bool active) {
		GameState gs = GameState.Instance;

		/* Find the shortest route from r to all other regions using flood algorithm:
		       Source: http://en.wikipedia.org/wiki/Flood_fill */

		int[] f = new int[gs.Regions.Length], p = new int[gs.Regions.Length];
		for (int i = 0; i < f.Length; i++) {
			f[i] = p[i] = -1;
		}

		/* Target fill is zero: */
		f[from.GetRegionIndex()] = 0;

		/* Initialize queue for Breadth First Search: */
		Queue<Region> q = new Queue<Region>();
		q.Enqueue(from);
		while (q.Count > 0) {
			Region r = q.Dequeue();
			int rIndex = r.GetRegionIndex();
			foreach (Connection c in r.Connections) {
				// IsType needs every bit of type set, so under CanalOrRail only links carrying
				// both bits pass; with active set, unowned canal or rail links are skipped.
				if (!c.IsType(type) || active && !c.IsActive) {
					continue;
				}

				Region n = c.GetOtherEnd(r);
				int nIndex = n.GetRegionIndex();
				if (f[nIndex] == -1) {
					f[nIndex] = f[rIndex] + 1;
					p[nIndex] = rIndex;
					q.Enqueue(n);
				}
			}
		}
		
		List<Region>[] routes = new List<Region>[gs.Regions.Length];
		for (int i = 0; i < routes.Length; i++) {
			if (f[i] < 0) {
				/* No route to this region... */
				continue;
			}

			routes[i] = new List<Region>();
			Region next;

			int j = i;
			while (f[j] > 0) {

				next = gs.Regions[j];
				routes[i].Add(next);
				
				j = p[j];
			}

			routes[i].Reverse();
		}
		
		return routes;
	}

	public static void InitRoutes() {
		allCanalRoutes = new Dictionary<Region, List<Region>[]>();
		allRailRoutes = new Dictionary<Region, List<Region>[]>();
		currentRoutes = new Dictionary<Region, List<Region>[]>();
		foreach (Region r in GameState.Instance.Regions) {
			allCanalRoutes[r] = CreateRoutes(r, ConnectionTypes.Canal, false);
			allRailRoutes[r] = CreateRoutes(r, ConnectionTypes.Rail, false);
			currentRoutes[r] = CreateRoutes(r, ConnectionTypes.CanalOrRail, true);
		}
	}

	public static void UpdateCurrentRoutes() {
		currentRoutes = new Dictionary<Region, List<Region>[]>();
		foreach (Region r in GameState.Instance.Regions) {
			// Rebuilds only the active-route table, following canal links in the canal period and
			// rail links otherwise.
			currentRoutes[r] = CreateRoutes(r, GameState.Instance.Period == Periods.Canal 
				? ConnectionTypes.Canal
				: ConnectionTypes.Rail, true);
		}
	}

	public Region R1 {
		get {
			return r1;
		}
	}

	public Region R2 { 
		get {
			return r2;
		}
	}

	public bool CanTransportCoal {
		get {
			return IsActive && !IsType(ConnectionTypes.BirkenheadFerry);
		}
	}

	public bool IsActive {
		get {
			// Ferry and border links count as active without an owner.
			return Owner != null || IsType(ConnectionTypes.BirkenheadFerry) || IsType(ConnectionTypes.Border);
		}
	}

	public Player Owner {
		get {
			return owner;
		}
		// Setting null raises the retired event even when there was no owner; setting a player
		// raises the built event after storing it.
		internal set {
			if (value == null) {
				GameStateEvents.OnConnectionRetired(this);
			}
			owner = value;
			if (value != null) {
				GameStateEvents.OnConnectionBuilt(this);
			}
		}
	}

	public bool IsType(int i) {
		// Example: a type-7 link passes IsType(1), IsType(2) and IsType(3), while IsType(8) fails.
		return (connectionType & i) == i;
	}
	
	public Region GetOtherEnd(Region r) {
		if (r == r1) { return r2; }
		if (r == r2) { return r1; }
		// Returns null when r is neither end.
		return null;
	}
	
	/// <summary>
	/// Convert a route consisting of a list of regions to a list of connections.
	/// </summary>
	/// <returns>The to connection list.</returns>
	/// <param name="startRegion">Start region.</param>
	/// <param name="route">Route.</param>
	internal static List<Connection> ConvertRouteToConnectionList(Region startRegion, List<Region> route) {
		List<Connection> connections = new List<Connection>();
		Region currentRegion = startRegion;
		// Pairs consecutive regions starting from startRegion, matching CreateRoutes lists that
		// omit the start: start A with [B, C] gives A-B then B-C.
		for(int i = 0; i < route.Count; i++) {
			Region nextRegion = route[i];
			connections.Add(currentRegion.GetConnectionTo(nextRegion));
			currentRegion = nextRegion;
		}
		return connections;
	}
	
	public override string ToString() {
		return string.Format("[Connection: {0}<->{1} Owner={2}]", r1.Name, r2.Name, Owner);
	}

	public string UnityID
	{
		get {
			return string.Format("{0}_{1}", r1.Name, r2.Name);
		}
	}

	public XmlSchema GetSchema() {
		return null;
	}

	/// <summary>
	/// Expects type, r1, r2 and owner elements in that order; regions and players must already be
	/// loaded, an empty owner leaves the link unowned, and assigning Owner raises the built event.
	/// </summary>
	public void ReadXml(XmlReader reader) {
		reader.ReadStartElement("Connection");
			connectionType = reader.ReadElementContentAsInt();

			r1 = GameState.Instance.GetRegion(reader.ReadElementContentAsString());
			r2 = GameState.Instance.GetRegion(reader.ReadElementContentAsString());

			string ownerString = reader.ReadElementContentAsString();
			if (!ownerString.Equals(string.Empty)) {
				foreach (var p in GameState.Instance.Players) {
					if (p.Color.Equals(ownerString)) {
						Owner = p;
						break;
					}
				}
			}
		reader.ReadEndElement();

		r1.Connections.Add(this);
		r2.Connections.Add(this);
		allConnections.Add(this);
	}

	public void WriteXml(XmlWriter writer) {
		writer.WriteElementString("type", connectionType.ToString());
		writer.WriteElementString("r1", r1.Name);
		writer.WriteElementString("r2", r2.Name);
		writer.WriteElementString("owner", Owner != null ? Owner.Color : string.Empty);
	}
}

}
