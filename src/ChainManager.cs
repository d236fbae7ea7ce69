/*
 * Holds a public, initially empty list of GearChain objects on a GameScript component.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChainManager : GameScript {

	public List<GearChain> gearChains = new List<GearChain>(); 
}
