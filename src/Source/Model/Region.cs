using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BrassInternals {
	/// <summary>
	/// A town of the board with its industry slots and its connections to other regions.
	/// </summary>
	[Serializable]
	[XmlInclude(typeof(BorderRegion))]
	public class Region : IUnityObject {
		public Region() {
			Connections = new List<Connection>();
		}

		public string Name { get; set; }

		public BuildingSlot[] Slots { get; set; }

		/// <summary>
		/// The connections that touch this region; they add themselves when they are created or read.
		/// </summary>
		[XmlIgnore]
		public List<Connection> Connections { get; private set; }

		public string UnityID {
			get {
				return Name;
			}
		}

		public int GetRegionIndex() {
			return Array.IndexOf(GameState.Instance.Regions, this);
		}

		public Connection GetConnectionTo(Region r) {
			foreach (Connection c in Connections) {
				if (c.GetOtherEnd(this) == r) {
					return c;
				}
			}
			return null;
		}

		public override string ToString() {
			return Name;
		}
	}

	/// <summary>
	/// A region at the edge of the board (Scotland, Yorkshire, the Midlands): its one slot holds a border port.
	/// </summary>
	[Serializable]
	public class BorderRegion : Region {
	}
}
