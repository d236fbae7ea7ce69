using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Turns about its forward axis once active. With no activating checkpoint it is active from Start;
/// otherwise it waits until that checkpoint is fully charged.
/// </summary>
public class Gear : GameScript, Resettable
{
	public float innerRadius, outerRadius;
	public float angularVelocity;
	public float damageOverTime;
	public List<GameObject> pathNodes;
	public List<Gear> boundGears;
	public int numCogs;
	public TextAsset cogListFile;
	public List<float> cogs;
	public List<float> slots;
	public bool cogsDisintegrate;
	public GameObject disintegratingCog;
	
	private bool activated;
	public Checkpoint activatingCheckpoint;
	public Material inactiveMaterial, activeMaterial;
	
	public bool isRegular = true;
	
	// Optimize slightly with local variables
	private Transform _transform;
	
	void Start()
	{
		// Optimize slightly with local variables
		_transform = transform;
		
		if (activatingCheckpoint)
		{
			if (inactiveMaterial)
				renderer.sharedMaterial = inactiveMaterial;
		}
		else
		{
			activated = true;
			
			if (activeMaterial)
				renderer.sharedMaterial = activeMaterial;
		}
		
		// Destroy rigidbody if an object is parented to this gear and is not the player. It's not really needed.
		if (_transform.childCount > 0 && !GetComponent<Player>())
			Destroy(GetComponent<Rigidbody>());
		
		// If this Gear needs disintegrating cogs, spawn them at each of the cog indices.
		if (cogsDisintegrate)
		{
			if (disintegratingCog)
			{
				// Cogs sit midway between the radii: inner 1 and outer 3 put them at 2.
				float radius = (innerRadius + outerRadius) / 2.0f;
				foreach (float cog in cogs)
				{
					Vector3 pos = _transform.position;
					// Cog angles are degrees from the gear's right axis, turned about world
					// forward.
					Vector3 dir = (Quaternion.AngleAxis(cog, Vector3.forward) * _transform.right) * radius;
					pos += dir;

					// The cog's up axis points outward from the gear center.
					Quaternion rot = Quaternion.FromToRotation(Vector3.up, pos - _transform.position);

					GameObject go = (GameObject) Instantiate(disintegratingCog, pos, rot);
					go.transform.parent = _transform;
					go.GetComponent<DisintegratingCog>().cogAngle = cog;
				}
			}
			else
			{
				Debug.LogError("Designer: cogsDisintegrate is enabled on " + name + ", but disintegratingCog has not been assigned!");
			}
		}
	}
	
	void Update()
	{
		if (isScriptActive)
		{
			if (!activated && activatingCheckpoint != null && activatingCheckpoint.fullyCharged)
			{
				activated = true;
				if (activeMaterial)
					renderer.sharedMaterial = activeMaterial;
			}
			
			if (activated && Mathf.Abs(angularVelocity) > 0.0f)
				_transform.Rotate(Vector3.forward, angularVelocity * Time.deltaTime);
		}
	}
	
	/// <summary>
	/// Sets the angular velocity of this Gear based on the rotation of otherGear
	/// </summary>
	/// <param name='otherGear'>
	/// Other gear determines the rotation speed of this gear
	/// </param>
	public virtual void SetAngularVelocity(Gear otherGear)
	{
		// Meshing gears turn opposite ways, scaled by cog ratio: 30 deg/s with 12 cogs drives a
		// 24-cog gear at -15 deg/s. This gear's numCogs must be nonzero.
		angularVelocity = -1.0f * otherGear.angularVelocity * otherGear.numCogs / this.numCogs;
	}

	public virtual void Reset()
	{
	}
}
