/*
 * Turns this object about the z axis through a list of node angles, one at a time. Start aims at
 * node 0, and each frame Rotate steps the angle by the angular velocity and accelerates it. On
 * reaching the target, Rotate snaps to it and calls NextNode. NextNode picks the next index by
 * one-shot, looped or back and forth mode, applies the reached node's velocity or acceleration,
 * and plays the optional sound after a delay. With a start trigger, nothing turns until that
 * checkpoint is fully charged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RotatingWall : GameScript {
	public List<RotationNode> nodeList = new List<RotationNode>();
	public float initialAngularVelocity;
	public float initialAngularAcceleration;
	public bool looped;
	public bool oneShot;
	public Checkpoint startTrigger;
	public AudioClip sound;
	public float soundDelay;
	
	/// <summary>
	/// Wall reads this to add the surface speed to a bounce. It is in degrees per second, since
	/// Rotate adds it times frame time to the z euler angle.
	/// </summary>
	public float angularVelocity {get; set;}
	public float angularAcceleration {get; set;}
	
	private int currentNode;
	private RotationNode currentTarget;
	private bool started;
	private bool rotating;
	private bool inReverse;
	
	void Start () {
		if (nodeList.Count == 0) {
			return;
		}
		
		// Starting at -1 makes the first NextNode call land on index 0. currentTarget is still
		// null then, so that call changes neither velocity nor acceleration.
		this.currentNode = -1;
		this.inReverse = false;
		this.angularVelocity = this.initialAngularVelocity;
		this.angularAcceleration = this.initialAngularAcceleration;
		this.rotating = true;
		if(!startTrigger) 
			this.started = true;
		
		NextNode();
	}

	// Update is called once per frame
	void Update () {
		Rotate();
	}
	
	// ====================== Private Methods ============================
	private void Rotate() {
		// Nothing clears started, so the trigger only has to charge once.
		if (!started && startTrigger != null && startTrigger.fullyCharged)
			started = true;
		
		if (!this.rotating || !this.started) {
			return;
		}
		
		if (this.currentTarget == null) {
			this.currentTarget = nodeList[this.currentNode];
		}
		
		float angularDisplacement = this.angularVelocity * Time.deltaTime;
		float targetAngle = this.currentTarget.angle;
		float currentAngle = this.transform.rotation.eulerAngles.z;
		float nextAngle = currentAngle + angularDisplacement;
		
		// Checks whether the target lies within this frame's step in either direction. Examples:
		// current 5, step -15, target 355 is caught at 355 - 360 (-5 lies in -10..5); current 350,
		// step +15, target 5 is caught after adding 360 (365 lies in 350..365).
		bool passedTarget = (currentAngle < nextAngle && targetAngle > currentAngle && targetAngle <= nextAngle);
		passedTarget = passedTarget || (currentAngle > nextAngle && targetAngle < currentAngle && targetAngle >= nextAngle);
		passedTarget = passedTarget || (currentAngle > nextAngle && targetAngle - 360.0f < currentAngle && targetAngle - 360.0f >= nextAngle);
		
		targetAngle += 360.0f;
		passedTarget = passedTarget || (currentAngle < nextAngle && targetAngle > currentAngle && targetAngle <= nextAngle);
		
		// This undoes the 360 added above for a target in 0..360: 90 becomes 450, then 90 again,
		// so the snap lands on the node's own angle.
		targetAngle %= 360.0f;
		
		if (passedTarget) {
			this.transform.rotation = Quaternion.AngleAxis(targetAngle, Vector3.forward);
			NextNode();
		}
		else {
			this.transform.rotation = Quaternion.AngleAxis(this.transform.rotation.eulerAngles.z + angularDisplacement, Vector3.forward);
	
			// Acceleration applies only on frames that don't reach the target.
			this.angularVelocity += this.angularAcceleration*Time.deltaTime;
		}
	}
	
	private IEnumerator WaitAndPlaySound(float soundDelay, AudioClip clip)
	{
		yield return new WaitForSeconds(soundDelay);

		SoundPlayer.Instance.PlayProximity(this.sound, transform);
	}
	
	private void NextNode() {
		if (this.sound)
			StartCoroutine(WaitAndPlaySound(soundDelay, this.sound));
		
		// With a single node the last index is 0, so this branch always wins and a back and forth
		// wall stays on node 0.
		if (this.currentNode == this.nodeList.Count - 1) {
			if (this.oneShot) {
				// Disabling the component stops Update, so the wall stays at the last node's
				// angle.
				this.enabled = false;
			}
			else if (this.looped) {
				this.currentNode = 0;
			}
			else {
				// With three nodes, back and forth order runs 0, 1, 2, 1, 0, 1, 2.
				this.currentNode = Mathf.Max(this.currentNode - 1, 0);
				this.inReverse = true;
			}
		}
		else if (this.currentNode == 0 && this.inReverse) {
			this.currentNode++;
			this.inReverse = false;
		} 
		else if (this.inReverse) {
			this.currentNode--;
		}
		else {
			this.currentNode++;
		}
		
		// These settings come from the node just reached, so they govern the leg toward the next
		// node. A new velocity of exactly zero stops the wall for good, since nothing here sets
		// rotating back to true.
		if (this.currentTarget != null && this.currentTarget.setsAngularVelocity) {
			this.angularVelocity = this.currentTarget.newAngularVelocity;
			if (this.angularVelocity == 0.0f) {
				this.rotating = false;
			}
		}
		
		if (this.currentTarget != null && this.currentTarget.setsAngularAcceleration) {
			this.angularAcceleration = this.currentTarget.newAngularAcceleration;
		}
		
		this.currentTarget = this.nodeList[this.currentNode];
	}
}
