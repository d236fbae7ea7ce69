using UnityEngine;

/// <summary>
/// A stop of a RotatingWall: the z angle to reach and, optionally, the speed and acceleration of the
/// leg that starts there.
/// </summary>
[System.Serializable]
public class RotationNode
{
	public float angle;
	public bool setsAngularVelocity;
	public float newAngularVelocity;
	public bool setsAngularAcceleration;
	public float newAngularAcceleration;
}
