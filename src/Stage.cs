using UnityEngine;

/// <summary>
/// A stage of the stage select screen and its levels in play order.
/// </summary>
[System.Serializable]
public class Stage
{
	public Level[] levels;
}
