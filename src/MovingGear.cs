/*
 * Makes a gear that spins about its own centre and orbits a parent gear each physics step, and
 * snaps onto another gear it collides with. Binding compares this gear's cogs with the other
 * gear's slots, and its slots with the other gear's cogs. It takes the closest pair whose bound
 * position is free and, if close enough, moves, rotates and reparents the gear there. Start
 * records the starting transform, spin and parents so Reset can restore them.
 */
using UnityEngine;
using System.Collections.Generic;

public class MovingGear : Gear
{
	protected Gear myGear;
	public Gear parentGear;

	public float cogBindThreshold = 0.5f;

	public float localAngularVelocity = 40.0f;

	protected Gear previousParent;

	//reset stuff
	protected Vector3 resetPosition;
	protected Quaternion resetRotation;
	protected float resetAngularVelocity;
	protected Gear resetParentGear;
	protected Transform resetTransformParent;

	// Use this for initialization
	void Start ()
	{
		myGear = this;
		numCogs = myGear.numCogs;
		// Start sets the threshold to 2, replacing any value set before it runs.
		cogBindThreshold = 2f;
	
		resetPosition = transform.position;
		resetRotation = transform.rotation;
		resetAngularVelocity = angularVelocity;
		resetParentGear = parentGear;
		resetTransformParent = transform.parent;
	}

	/// <summary>
	/// Puts the gear back where it started, with its start parent, spin and orbit (respawn).
	/// </summary>
	public override void Reset()
	{
		// The parent is restored first so the world position and rotation below are set under the
		// restored parent.
		transform.parent = resetTransformParent;
		parentGear = resetParentGear;
		transform.position = resetPosition;
		transform.rotation = resetRotation;
		angularVelocity = resetAngularVelocity;
	}
	
	void FixedUpdate ()
	{
		if(isScriptActive)
		{
			float spinDelta =  angularVelocity * Time.fixedDeltaTime;
			// Orbit speed scales by the cog ratio, e.g. spinDelta 10 with 8 own cogs and 16 parent
			// cogs gives an orbit of 5 degrees; parentGear must be set or this fails.
			float orbitDelta = spinDelta * myGear.numCogs / parentGear.numCogs;
			transform.Rotate( Vector3.back, spinDelta, Space.World);
			transform.RotateAround( parentGear.transform.position, Vector3.back, orbitDelta); 
		}
	}

	void OnCollisionEnter( Collision collision)
	{
		// Only layer 8 objects are bind candidates, the same layer CanMoveTo masks for.
		if( collision.gameObject.layer == 8)
		{
			Gear hitGear = collision.gameObject.GetComponent< Gear>();
			Bind( hitGear);	//do the actual binding
		}
	}
	
	bool Bind( Gear newParent)
	{	
		float minDistance = float.MaxValue;
		
		float bestAngle = 0f;
		float bestBinding = 0f;
		
		//case 1: moving gear attached to regular
		float bestMovingGearBinding, bestNewParentBinding, resultDistance;
		GetBestCogSlotPair( newParent, myGear.cogs, newParent.slots, 
		                    out bestMovingGearBinding, 
		                   	out bestNewParentBinding, 
		                    out resultDistance);
		
		minDistance = resultDistance;
		
		//case 2: moving gear attached to bevel
		float bevelBestMovingGearBinding, bevelBestNewParentBinding, bevelResultDistance;
		GetBestCogSlotPair( newParent, myGear.slots, newParent.cogs,  
		                   out bevelBestMovingGearBinding, 
		                   out bevelBestNewParentBinding,
		                   out bevelResultDistance);
		
		// On equal distances the first case, own cogs to parent slots, wins because the test is
		// strict.
		if( bevelResultDistance < minDistance)
		{
			minDistance = bevelResultDistance;
			bestAngle = bevelBestMovingGearBinding;
			bestBinding = bevelBestNewParentBinding;
		}
		else
		{
			bestAngle = bestMovingGearBinding;
			bestBinding = bestNewParentBinding;
		}
		
		// The distance is between bind points placed on each gear's mid radius, in world units.
		if ( minDistance < cogBindThreshold)
		{	
			//update snap position and orientation
			Vector3 positionOffset = newParent.transform.rotation * new Vector3( Mathf.Cos( bestBinding * Mathf.Deg2Rad), Mathf.Sin( bestBinding * Mathf.Deg2Rad));
			// The centre goes along the parent's chosen bind direction, at the parent's inner
			// radius plus this gear's outer radius.
			transform.position = newParent.transform.position + positionOffset.normalized * (newParent.innerRadius + myGear.outerRadius); 
			
			Vector3 bindPointDirection = new Vector3(Mathf.Cos( bestAngle * Mathf.Deg2Rad), Mathf.Sin( bestAngle * Mathf.Deg2Rad));
			Vector3 vectorToParent = newParent.transform.position - transform.position;
			
			// Acos gives only 0 to 180 degrees, so the cross product's z sign makes it signed.
			// E.g. bind angle 90 and parent along +x: dot 0 gives 90, cross z is -1, so -90 turns
			// the local up bind point to face +x.
			float ang = Mathf.Acos(Vector3.Dot(bindPointDirection.normalized, vectorToParent.normalized))*Mathf.Rad2Deg;
			
			Vector3 crossProduct = Vector3.Cross(bindPointDirection, vectorToParent);
			if(crossProduct.z < 0.0f)
			{
				ang *= -1.0f;
			}
			
			
			// The rotation is set outright rather than added, so the bind point is measured from
			// the gear's unrotated local frame.
			transform.rotation = Quaternion.AngleAxis( ang , transform.forward);
			
			//do parenting
			transform.parent = newParent.transform;

			parentGear = newParent;

			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Tests every pair and returns whether one was kept; with none, the outs stay 0 and MaxValue.
	/// The occupation check runs only for pairs closer than the current best.
	/// </summary>
	bool GetBestCogSlotPair( Gear parent, List<float> movingGearBindPoints, List<float> parentBindPoints, 
	                         out float bestMovingGearBindPoint, out float bestParentBindPoint, out float distance)
	{
		distance = float.MaxValue;
		bestMovingGearBindPoint = 0f;
		bestParentBindPoint = 0;
		
		Vector3 movingGearPosition = transform.position;
		Quaternion movingGearRotation = transform.rotation;
		float movingGearRadius = (myGear.outerRadius + myGear.innerRadius) / 2;
		
		Vector3 parentPosition = parent.transform.position;
		Quaternion parentRotation = parent.transform.rotation;
		float parentRadius = (parent.outerRadius + parent.innerRadius) / 2;


		foreach( float movingGearBinding in movingGearBindPoints)
		{
			//set binding point position
			Vector3 movingGearBindPointPos = movingGearPosition + 
				movingGearRotation * new Vector3( Mathf.Cos(movingGearBinding * Mathf.Deg2Rad), Mathf.Sin(movingGearBinding * Mathf.Deg2Rad)) * movingGearRadius;
			
			foreach( float parentBinding in parentBindPoints)
			{
				Vector3 parentBindPointPos = parentPosition + 
					parentRotation * new Vector3( Mathf.Cos(parentBinding * Mathf.Deg2Rad), Mathf.Sin(parentBinding * Mathf.Deg2Rad)) * parentRadius;
					
				float tempDistance = Vector3.Distance( movingGearBindPointPos, parentBindPointPos);
				
				if( tempDistance < distance)
				{
					// quick occupation check
					Vector3 parentBindPointDirection = parentRotation * new Vector3( Mathf.Cos(parentBinding * Mathf.Deg2Rad), Mathf.Sin(parentBinding * Mathf.Deg2Rad));
					// This uses the sum of the mid radii, unlike the snap in Bind, which uses
					// parent inner plus own outer radius.
					Vector3 positionIfBound = parentPosition + parentBindPointDirection.normalized * (parentRadius + movingGearRadius);
						
					// if cog is already occupied, move on
					if (!CanMoveTo(positionIfBound, parent))
						continue;
					
					distance = tempDistance;
					bestMovingGearBindPoint = movingGearBinding;
					bestParentBindPoint = parentBinding;
				}
			}
			
		}
		return distance < float.MaxValue;
	}
	
	bool CanMoveTo(Vector3 position, Gear exception)
	{
		// quick occupation check
		Collider[] colls = Physics.OverlapSphere(position, myGear.outerRadius, 1 << 8);
		
		// Passes only when the sphere finds exactly one layer 8 collider and it is the parent's.
		if (colls.Length > 1 || colls[0] != exception.collider)
			return false;
		
		return true;
	}
}
