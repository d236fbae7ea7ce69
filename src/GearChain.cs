using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// There's not really anything extra here, so this script is just a data wrapper around GameObject & Gear
/// </summary>
[System.Serializable]
public class GearChain
{
	/// <summary>
	/// Serializable so the list is edited and saved with the component holding it.
	/// </summary>
	public List<GameObject> gears;
}
