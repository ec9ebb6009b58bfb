using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using UnityEngine;

namespace BrassInternals {
/// <summary>
/// Border port.
/// </summary>
[Serializable]
public class BorderPort : Port {
	/// <summary>
	/// Initializes a new instance of the <see cref="BrassInternals.BorderPort"/> class.
	/// </summary>
	/// <param name="r">The region containing this border port.</param>
	public BorderPort(Region r) : base(4, 0, 0, 0, null, 0) {
		
		// The base call makes a level 4 port with no price, income, victory points or owner.
		flipped = true;
		unityID = this.GetType().Name + "_" + r.Name + getUnityIDSuffix();
	}

	private BorderPort() {}

	public override string UnityID {
		get {
			// A border port made by the parameterless constructor has no ID yet. It takes the name
			// of the border region whose first slot holds it, and throws if no region does.
			if (unityID == null) {
				//Find the region that contains this border port.
				string regionName = null;
				foreach (Region curRegion in GameState.Instance.Regions) {
					if ((curRegion is BorderRegion) && ((BorderRegion)curRegion).Slots[0].Building == this) {
						regionName = curRegion.Name;
						break;
					}
				}
				if (regionName == null) {
					throw new Exception("WTF BorderPort not assigned to any region!");
				}
				unityID = this.GetType().Name + "_" + regionName + getUnityIDSuffix();
			}
			return unityID;
		}
	}
}
}
