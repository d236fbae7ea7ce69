/*
 * Bounces the player off this surface on collision and plays a throttled hit sound. When a
 * RotatingWall or MovingObject shares this object, it adds that surface's motion to the bounce.
 * The result becomes a drift velocity when the player is free, or a signed angular speed around
 * the player's parent gear.
 */
using UnityEngine;

public class Wall : MonoBehaviour {
	
	public const float ANGULAR_TO_LINEAR_VELOCITY = 30.0f;
	
	public float bounceBackVelocity;
	public float bounceBackDeceleration;
	public AudioClip sound;
	public float soundVolume = 1.0f;
	
	private float lastSoundTime;
	private Player player;
	
	void Start () {
		this.player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
	}
	
	void OnCollisionEnter(Collision collision) {
		if (collision.collider.CompareTag("Player")) {
			// Repeat hits within the player's damage grace period stay silent.
			if (this.sound && Time.time - this.lastSoundTime >= this.player.damageGracePeriod) {
				this.lastSoundTime = Time.time;
				SoundPlayer.Instance.Play(this.sound, this.soundVolume);
			}
			
			Vector3 playerPosition = this.player.transform.position;
			Vector3 collisionPoint = collision.contacts[0].point;
			Vector3 collisionNormal = collision.contacts[0].normal * -1.0f;
			Vector3 bounceVelocity = collisionNormal * this.bounceBackVelocity;
			
			RotatingWall rotatingWall = GetComponent<RotatingWall>();
			if (rotatingWall != null) {
				//alter self relative velocity by the angular velocity of the wall
				float angularVelocity = rotatingWall.angularVelocity;
				// Rotating the center-to-contact vector back by one frame's angle and taking the
				// difference gives the contact point's velocity.
				Vector3 centerToCollisionPoint = collisionPoint - this.transform.position;
				Quaternion rotationQuaternion = Quaternion.AngleAxis(-1.0f * angularVelocity * Time.deltaTime, Vector3.forward);
				Vector3 rotatedCenterToCollisionPoint = rotationQuaternion * centerToCollisionPoint;
				
				Vector3 contactVelocity = ((centerToCollisionPoint - rotatedCenterToCollisionPoint) / Time.deltaTime);
				// A surface only adds to the bounce when it moves along it. The added length is
				// the contact speed times the cosine of the angle, laid along the contact
				// velocity.
				if (Vector3.Dot(contactVelocity, bounceVelocity) > 0.0f) {
					float angle = Vector3.Angle(contactVelocity, bounceVelocity);
					float projectionMagnitude = contactVelocity.magnitude * Mathf.Cos(angle * Mathf.Deg2Rad);
					bounceVelocity = bounceVelocity + (projectionMagnitude * contactVelocity.normalized);
				}
			}
			
			MovingObject movingObject = GetComponent<MovingObject>();
			if (movingObject != null) {
				//add velocity of the wall
				Vector3 wallVelocity = movingObject.velocity / Time.deltaTime;
				if (Vector3.Dot(wallVelocity, bounceVelocity) > 0.0f) {
					float angle = Vector3.Angle(wallVelocity, bounceVelocity);
					float projectionMagnitude = wallVelocity.magnitude * Mathf.Cos(angle * Mathf.Deg2Rad);
					bounceVelocity = bounceVelocity + (projectionMagnitude * wallVelocity.normalized);
				}
			}
			
			if (this.player.parentGear) {
				Vector3 gearCenter = this.player.parentGear.transform.position;
				Vector3 vectorCenterToPlayer = gearCenter - playerPosition;
				Vector3 vectorCenterToBouncedPlayer = gearCenter - (playerPosition + bounceVelocity);
				
				//dot product of center to player and center to bounced player
				float cosine = vectorCenterToPlayer.x*vectorCenterToBouncedPlayer.x + vectorCenterToPlayer.y*vectorCenterToBouncedPlayer.y;
				float sine = vectorCenterToPlayer.y*vectorCenterToBouncedPlayer.x - vectorCenterToPlayer.x*vectorCenterToBouncedPlayer.y;
				// sine is the z cross product of the two gear-pointing vectors, so the sign of
				// atan2 tells which way the bounce turns around the gear. Mathf.Sign gives +1 for
				// an angle of 0. A bounce of length 2 gives an angular speed of ±60.
				float direction = Mathf.Sign(Mathf.Atan2(sine, cosine));
				float angularVelocity = direction * (bounceVelocity.magnitude) * Wall.ANGULAR_TO_LINEAR_VELOCITY;
				
				this.player.BounceBack(angularVelocity, this.bounceBackDeceleration);
			}
			else {
				this.player.DriftVelocity = bounceVelocity;
			}
		}
	}
}
