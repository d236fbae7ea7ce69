using UnityEngine;

/// <summary>
/// A cog that a Gear with cogsDisintegrate spawns on each of its cog angles.
/// </summary>
public class DisintegratingCog : MonoBehaviour
{
	public float cogAngle;
}
