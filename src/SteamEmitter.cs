/*
 * Applies steam effects to the player through the EffectEmitter hooks: activation pushes the
 * player away, and touching the steam also deals damage.
 */
using UnityEngine;

public class SteamEmitter : EffectEmitter {
	public int damageAmount = 1;	
	public float parentedBounceBackVelocity = 500f;
	public float parentedBounceBackDeceleration = 1300f;
	public float unparentedBounceBackVelocity;
	
	public override void Start () {
		base.Start();
	}

	// Update is called once per frame
	public override void Update () {
		base.Update();
	}
	
	public override void EffectOnActivation() {
        if (player.parentGear)
        {
            player.BounceBackFrom(transform.position, parentedBounceBackVelocity, parentedBounceBackDeceleration);
        }
        else
        {			
            // Off a gear, the push follows the emitter's local x axis.
            player.DriftVelocity = transform.right * unparentedBounceBackVelocity;
			player.targetParent = null;
        }
    }
	
	public override void EffectOnCollide() {
       player.TakeDamage(damageAmount);	
        
       if (player.parentGear)
       {
            player.BounceBackFrom(transform.position, parentedBounceBackVelocity, parentedBounceBackDeceleration);
       }
       else
       {
			// Reverses the drift but keeps at least unparentedBounceBackVelocity, so a drift of
			// (3,0,0) with a minimum of 5 becomes (-5,0,0). A zero drift stays zero, since
			// normalizing it yields zero.
			Vector3 currentVelocity = player.DriftVelocity*-1;
			float speed = Mathf.Max(currentVelocity.magnitude, unparentedBounceBackVelocity);
            player.DriftVelocity = currentVelocity.normalized * speed;
			player.targetParent = null;
       }
	}
}
