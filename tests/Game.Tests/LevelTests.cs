/*
 * Gameplay tests load a level through EngineHost, drive it with simulated taps, drags, key holds
 * and game time through Device, and then check the player, pickups, hazards, checkpoint, death and
 * finish flow. LevelPlay supplies the shared moves. Level loads a scene and lets it run. Jump taps
 * off the wheel and waits out the flight. SpinUntil holds a key until a condition holds. Thing
 * builds extra objects into the running scene. Progress lives in EncryptedPlayerPrefs and the
 * screens are singletons, so a test writes the keys it depends on before loading, since the scene
 * reads them at start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The example's level: the player starts at (0,2) on Gear1 (0,0); a jump takes it to Gear2
/// (0,6.5), whose rim holds the watt, checkpoint and finish line. Extra hazards go on Gear1's rim.
/// </summary>
public abstract class LevelPlay : Play
{
	/// <summary>
	/// Read from Player.Instance on every access rather than stored, so a test that reloads the
	/// level part way through gets the new scene's player.
	/// </summary>
	protected static Player P { get { return Player.Instance; } }

	/// <summary>
	/// The 0.5 s of game time lets the scene run its first frames before a test acts; tests that
	/// need more settling, such as before taking damage, add their own Run.
	/// </summary>
	protected static void Level(string scene = "1b_musicbox")
	{
		Load(scene);
		EngineHost.Run(0.5f);
	}

	/// <summary>
	/// The point (100, 400) is off the control wheel, and that is what makes the tap a jump; a tap
	/// on the wheel leaves the player bound. The player is unbound right after the tap and bound to
	/// the next gear once the 1.5 s have run.
	/// </summary>
	protected static void Jump()
	{
		Device.Tap(new Vector2(100, 400));
		EngineHost.Run(1.5f);
	}

	/// <summary>
	/// Holds the up arrow, which carries the player clockwise round its gear, until done is true or
	/// max seconds pass, and returns HoldUntil's result. Callers assert that result where reaching
	/// the condition is the point, and ignore it where the spin only moves the player into place.
	/// </summary>
	protected static bool SpinUntil(Func<bool> done, float max = 10)
	{
		return Device.HoldUntil(KeyCode.UpArrow, done, max);
	}

	/// <summary>
	/// Reaching the finish line on Gear2's rim opens the score breakdown screen; the assertion
	/// fails if that takes longer than SpinUntil's default 10 s.
	/// </summary>
	protected static void Finish()
	{
		Jump();
		Assert.True(SpinUntil(() => ScoreBreakdownScreen.Instance.gameObject.activeSelf));
	}

	/// <summary>
	/// The collider goes on before T, with the given radius and trigger flag; pickups and the steam
	/// vent pass trigger true, while walls and damage triggers get a solid collider. result is set
	/// inside the BuildScene callback and read after BuildScene returns, so this relies on the
	/// callback having run by then.
	/// </summary>
	protected static T Thing<T>(string name, float x, float y, float radius, bool trigger = false) where T : Component
	{
		T result = null;
		EngineHost.BuildScene(() =>
		{
			GameObject go = Scenes.Obj(name, null, x, y);
			SphereCollider sphere = Scenes.Add<SphereCollider>(go);
			sphere.radius = radius;
			sphere.isTrigger = trigger;
			result = Scenes.Add<T>(go);
		});
		return result;
	}

	/// <summary>
	/// Returns the first component of type T whose object has exactly this name, or null when none
	/// has. FindObjectsOfType skips inactive objects, and among equal names the array order
	/// decides.
	/// </summary>
	protected static T Named<T>(string name) where T : Component
	{
		return Array.Find(UnityEngine.Object.FindObjectsOfType<T>(), c => c.name == name);
	}

	/// <summary>
	/// Passes only when the straight-line gap is strictly below tolerance; (1, 1.73, 0) is within
	/// the default 0.05 of (1, √3, 0), since the gap is about 0.002.
	/// </summary>
	protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.05f)
	{
		Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + " but was " + actual);
	}
}

public class LevelStartTests : LevelPlay
{
	/// <summary>
	/// The keys are written before Load because level start reads them. numLives 0 is refilled to
	/// 3, two shields show the shield icon, and ControlLeft 1 puts the controller under
	/// ControllerLeft. The camera starts on the player at (0, 2), at z = -10.
	/// </summary>
	[Fact]
	public void StartRefillsLivesShowsTheHudCentresTheCameraAndPlacesTheController()
	{
		EncryptedPlayerPrefs.SetInt("numLives", 0);
		EncryptedPlayerPrefs.SetInt("numShields", 2);
		EncryptedPlayerPrefs.SetInt("ControlLeft", 1);
		Load("1b_musicbox");

		HealthIndicator hud = HealthIndicator.Instance;
		Assert.Equal(3, EncryptedPlayerPrefs.GetInt("numLives"));
		Assert.Equal("x 3", hud.numLivesLabel.text);
		Assert.Equal("health3", hud.healthIndicatorSprite.spriteName);
		Assert.True(hud.shieldIcon.gameObject.activeSelf);
		Near(new Vector3(0, 2, -10), Camera.main.transform.position);
		Assert.Equal("ControllerLeft", Controller.Instance.transform.parent.name);
	}

	[Fact]
	public void TheCameraFollowsThePlayer()
	{
		Level();
		Jump();
		Assert.True(Camera.main.transform.position.y > 4, "camera at " + Camera.main.transform.position);
	}

	[Fact]
	public void TutorialStepsAdvanceAsThePlayerDoesThem()
	{
		// The tin toy level starts with the timer hidden and jumping off, and its tutorial popup
		// is up within 1.2 s.
		Level("1a_tintoy");
		Tutorial tutorial = Tutorial.Instance;
		Assert.False(TimeLabel.Instance.timeLabel.gameObject.activeSelf);
		Assert.False(P.jumpEnabled);
		EngineHost.Run(1.2f);
		Assert.True(tutorial.popupBackground.gameObject.activeSelf);

		// Each tutorial flag marks the step now asked for. The first drag clears clockwise and
		// raises counterclockwise, the reverse drag passes on to stop, and holding the wheel still
		// passes on to jump and enables jumping.
		Vector2 wheel = Device.Wheel();
		Device.Drag(wheel, 60, 90, -30, 6);
		Assert.True(tutorial.counterclockwise && !tutorial.clockwise);
		Device.Drag(wheel, 60, -30, 90, 6);
		Assert.True(tutorial.stop && !tutorial.counterclockwise);
		Device.Hold(wheel, 0.3f);
		Assert.True(tutorial.jump && !tutorial.stop && P.jumpEnabled);

		SpinUntil(() => P.transform.position.y > 1.99f);
		Jump();
		Assert.False(tutorial.jump);
		Assert.Equal("Gear2", P.parentGear.name);
		Assert.True(TimeLabel.Instance.timeLabel.gameObject.activeSelf);
		Assert.True(TimeLabel.Instance.tutorialTime > 0);

		Assert.True(SpinUntil(() => tutorial.checkpointLabel.gameObject.activeSelf));
		Assert.True(SpinUntil(() => !tutorial.checkpointTutorial));
		Assert.False(tutorial.checkpointLabel.gameObject.activeSelf);

		P.TakeDamage(1);
		Assert.False(tutorial.damageTutorial);
		Assert.True(tutorial.healthTutorialLabel.gameObject.activeSelf);
		EngineHost.Run(3.1f);
		Assert.False(tutorial.healthTutorialLabel.gameObject.activeSelf);
		Assert.Equal(2, P.getHealth());
	}
}

public class SpinAndJumpTests : LevelPlay
{
	[Fact]
	public void DragFlickHoldAndKeysSpinThePlayer()
	{
		Level();
		Vector2 wheel = Device.Wheel();
		// A 60 degree drag turns the player 60 degrees, which orbits it 30 around the 12-cog gear.
		Device.Drag(wheel, 60, 90, 30, 6);
		// The player starts at 90 degrees on Gear1, radius 2; 30 degrees clockwise leaves it at 60
		// degrees, (2 cos 60°, 2 sin 60°) = (1, √3). A slow drag like this moves the player but
		// leaves no spin.
		Near(new Vector3(1, Mathf.Sqrt(3), 0), P.transform.position);
		Assert.Equal(0, P.AngularVelocity);

		// The reverse drag is a flick. The controller keeps spinning opposite to the player, and
		// over 0.5 s its speed decays towards zero without changing sign. Holding the wheel still
		// stops both.
		Device.Drag(wheel, 60, 90, -30, 6);
		float flick = Controller.Instance.AngularVelocity;
		Assert.True(flick < 0 && P.AngularVelocity > 0);
		EngineHost.Run(0.5f);
		Assert.True(Controller.Instance.AngularVelocity > flick && Controller.Instance.AngularVelocity < 0);
		Device.Hold(wheel, 0.3f);
		Assert.Equal(0, Controller.Instance.AngularVelocity);
		Assert.Equal(0, P.AngularVelocity);

		Device.Key(KeyCode.DownArrow, 0.2f);
		Assert.True(P.AngularVelocity < 0);
		Device.Key(KeyCode.Backspace);
		Assert.Equal(0, P.AngularVelocity);
		Assert.Equal(0, Controller.Instance.AngularVelocity);
	}

	[Fact]
	public void TapOrSpaceJumpsToTheNearestGearAndBinds()
	{
		Level();
		Device.Tap(Device.Wheel());
		Assert.Equal("Gear1", P.parentGear.name);

		// parentGear is null for the whole flight. After 1.5 s the player is bound on Gear2's rim,
		// 2 from its centre to three decimals. A landing that finds a slot costs no health.
		Device.Tap(new Vector2(100, 400));
		Assert.Null(P.parentGear);
		EngineHost.Run(1.5f);
		Assert.Equal("Gear2", P.parentGear.name);
		Assert.Equal(2, (P.transform.position - P.parentGear.transform.position).magnitude, 3);

		Device.Key(KeyCode.Space);
		EngineHost.Run(1.5f);
		Assert.Equal("Gear1", P.parentGear.name);
		Assert.Equal(3, P.getHealth());
	}

	[Fact]
	public void AGearWithNoFreeSlotBouncesThePlayerBackWithDamage()
	{
		Level();
		Gear second = Named<Gear>("Gear2");
		second.cogs.Clear();
		second.slots.Clear();
		// Drawn to it off to one side, the player bounces out of magnetic reach of both gears and
		// goes back to the gear it left.
		second.transform.position = new Vector3(3.5f, 5, 0);
		// With Gear2's cogs and slots cleared there is nowhere to bind, so the jump costs one
		// health, 3 to 2, and the player ends bound to Gear1 again.
		P.magneticRadius = 2;
		EngineHost.Run(1);
		Jump();
		EngineHost.Run(1.5f);
		Assert.Equal(2, P.getHealth());
		Assert.Equal("Gear1", P.parentGear.name);
	}
}

public class PickupTests : LevelPlay
{
	[Fact]
	public void PickupsTakeEffectAndComeBackAfterADeath()
	{
		// The pickups sit on Gear1's rim: health at (2, 0), the extra life at (0, -2) and the
		// turbo at (-2, 0). The turbo raises the top spin to 720 degrees per second for 0.5 s.
		Level();
		EngineHost.Run(1);
		HealthPickup health = Thing<HealthPickup>("Health", 2, 0, 0.3f, true);
		ExtraLifePickup life = Thing<ExtraLifePickup>("Life", 0, -2, 0.3f, true);
		Watt watt = UnityEngine.Object.FindObjectOfType<Watt>();
		health.pickupSound = life.pickupSound = Scenes.Clip("pickup");
		Turbo turbo = Thing<Turbo>("Turbo", -2, 0, 0.3f, true);
		Scenes.Renderer(turbo.gameObject, "turbo");
		turbo.newMaxSpeed = 720;
		turbo.duration = 0.5f;
		turbo.burstFrameRate = 10;
		turbo.burstMaterials = new[] { Scenes.Mat("turbo0") };

		// At full health the health pickup stays; the extra life and turbo are taken.
		SpinUntil(() => P.transform.position.x < -1.9f);
		// Going clockwise from the top, the player passes the health pickup, then the life at the
		// bottom, then the turbo; only in that order is the life taken before x < -1.9. The life
		// shows as 3 lives plus 1, "x 4".
		Assert.True(health.gameObject.activeSelf);
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("numExtraLives"));
		Assert.Equal("x 4", HealthIndicator.Instance.numLivesLabel.text);
		Assert.Equal(720, P.maxAngularVelocity);
		// Spinning on to x > 1.9 passes the top and reaches the health pickup, which now restores
		// 2 to 3 and goes. By then the turbo's 0.5 s are over and the top speed is back to 360.
		P.TakeDamage(1);
		SpinUntil(() => P.transform.position.x > 1.9f);
		Assert.Equal(3, P.getHealth());
		Assert.False(health.gameObject.activeSelf);
		Assert.False(turbo.gameObject.activeSelf);
		Assert.Equal(360, P.maxAngularVelocity);

		// The watt on Gear2: count, bonus and its floating text, burst.
		SpinUntil(() => P.transform.position.y > 1.99f);
		Jump();
		// Gear2's watt is worth 5, counted both as watts and as bonus points, and shown as "+5"
		// floating text.
		Assert.True(SpinUntil(() => PickupManager.Instance.wattsGathered == 5));
		Assert.Equal(5, P.bonusPoints);
		FloatingText text = UnityEngine.Object.FindObjectOfType<FloatingText>();
		Assert.Equal("+5", text.text);
		EngineHost.Run(1.1f);
		// A destroyed UnityEngine.Object equals null only through Unity's overloaded ==, so
		// Assert.Null would not see that the floating text was destroyed.
		Assert.True(text == null);
		Assert.False(watt.gameObject.activeSelf);
		Assert.Equal("5", PickupManager.Instance.wattLabel.text);

		P.TakeDamage(3);
		EngineHost.Run(3.1f);
		Assert.Equal("0", PickupManager.Instance.wattLabel.text);
		// After the death and respawn the watt count is back to 0, and every pickup, taken or not,
		// is active again.
		Assert.True(watt.gameObject.activeSelf && health.gameObject.activeSelf && life.gameObject.activeSelf && turbo.gameObject.activeSelf);
	}

	[Fact]
	public void AWattTriggerAddsToTheLevelsWatts()
	{
		Level();
		WattTrigger trigger = Thing<WattTrigger>("WattTrigger", 2, 0, 0.2f);
		trigger.wattValue = 3;
		SpinUntil(() => !trigger.gameObject.activeSelf, 2);
		Assert.Equal(3, (int)Globals.GetVariable("Watts"));
	}
}

public class HazardTests : LevelPlay
{
	[Fact]
	public void DamageAndDamageOverTimeTriggersHurtThePlayer()
	{
		Level();
		EngineHost.Run(1);
		// A box resting in a far trigger hurts no one.
		Thing<DOTTrigger>("FarDot", 10, 0, 0.2f).damagePeriod = 0.5f;
		Thing<Rigidbody>("Box", 10, 0, 0.5f);
		EngineHost.Run(1);
		Assert.Equal(3, P.getHealth());
		Thing<DamageTrigger>("Damage", 2, 0, 0.2f);
		Assert.True(SpinUntil(() => P.getHealth() == 2, 2));
		Device.Key(KeyCode.Backspace);
		// With a 1 s period, the trigger placed on the stopped player takes nothing by 0.9 s and
		// one health by 1.2 s. So the first tick comes one period after entry, not on it.
		DOTTrigger dot = Thing<DOTTrigger>("Dot", P.transform.position.x, P.transform.position.y, 0.2f);
		dot.damagePeriod = 1;
		EngineHost.Run(0.9f);
		Assert.Equal(2, P.getHealth());
		EngineHost.Run(0.3f);
		Assert.Equal(1, P.getHealth());
	}

	[Fact]
	public void ASteamVentSwitchedOnBouncesThePlayerInsideIt()
	{
		Level();
		// The vent sits on the player, switched off; the timer turns it on once, after 1 s. At 0.5
		// s there is no bounce. By 1.1 s the vent is on and the player bounces at over 400 degrees
		// per second with no health lost.
		SteamEmitter steam = Thing<SteamEmitter>("Steam", 0, 2, 1, true);
		steam.isScriptActive = false;
		TimedActivateTrigger timer = Scenes.Add<TimedActivateTrigger>(steam.gameObject);
		timer.delay = 1;
		timer.oneShotTrigger = true;
		EngineHost.Run(0.5f);
		Assert.False(P.bouncingBack);
		EngineHost.Run(0.6f);
		Assert.True(steam.isScriptActive);
		Assert.True(P.bouncingBack);
		Assert.True(Mathf.Abs(P.AngularVelocity) > 400);
		Assert.Equal(3, P.getHealth());
	}

	[Fact]
	public void WallsBounceThePlayerBackAndRotatingWallsTurnThroughTheirNodes()
	{
		Level();
		Wall wall = Thing<Wall>("Wall", 2, 0, 0.2f);
		wall.bounceBackVelocity = 5;
		wall.bounceBackDeceleration = 360;
		Assert.True(SpinUntil(() => P.bouncingBack, 2));
		Assert.True(P.AngularVelocity < 0);

		// A one-shot rotating wall turns to its last node and stays there.
		RotatingWall rotating = Thing<RotatingWall>("RotatingWall", 10, 0, 1);
		// At 90 degrees per second this wall is near 67.5 degrees after 0.75 s, so it went past
		// the 45 node without stopping; after 1.75 s it rests on the last node, 90.
		rotating.initialAngularVelocity = 90;
		rotating.oneShot = true;
		rotating.nodeList = new List<RotationNode> { new RotationNode { angle = 45 }, new RotationNode { angle = 90 } };
		EngineHost.Run(0.75f);
		Assert.InRange(rotating.transform.eulerAngles.z, 60, 75);
		EngineHost.Run(1);
		Assert.Equal(90, rotating.transform.eulerAngles.z, 3);

		// Turning backwards it stops on a node just below 360; with one node and neither mode it
		// turns on past it.
		RotatingWall backwards = Thing<RotatingWall>("Backwards", -10, 0, 1);
		// Turning at -90 degrees per second from 0, eulerAngles.z wraps to 359 within about 1/90
		// s, so this wall stops there almost at once. The single-node wall runs about 90 degrees
		// in 1 s, past its 45.
		backwards.initialAngularVelocity = -90;
		backwards.oneShot = true;
		backwards.nodeList = new List<RotationNode> { new RotationNode { angle = 359 } };
		RotatingWall single = Thing<RotatingWall>("Single", 10, 10, 1);
		single.initialAngularVelocity = 90;
		single.nodeList = new List<RotationNode> { new RotationNode { angle = 45 } };
		EngineHost.Run(1);
		Assert.Equal(359, backwards.transform.eulerAngles.z, 3);
		Assert.InRange(single.transform.eulerAngles.z, 85, 95);
		Assert.Empty(EngineHost.Errors);

		// A wall moving into the player adds its own speed to the bounce once.
		Level();
		// After the reload, the mover starts at (1.5, 2) and heads for (-3, 2) at speed 3,
		// straight at the player at (0, 2).
		MovingObject mover = Thing<MovingObject>("MovingWall", 1.5f, 2, 0.2f);
		mover.pathNodes = new List<GameObject> { Scenes.Obj("Stop", null, -3, 2) };
		mover.speed = 3;
		EngineHost.BuildScene(() => wall = Scenes.Add<Wall>(mover.gameObject));
		wall.bounceBackVelocity = 1;
		wall.bounceBackDeceleration = 1;
		// The bounce's 1 and the wall's speed as the physics step reads it, once, times 30.
		Assert.True(Device.HoldUntil(KeyCode.None, () => P.bouncingBack, 1));
		Assert.InRange(-P.AngularVelocity, 100, 110);
	}

	[Fact]
	public void WaterSlowsSpinAndJumpWhileInside()
	{
		// A level left while under water leaves the next level's water working.
		Level();
		Thing<Water>("Water", 0, 2, 0.3f);
		EngineHost.Run(0.1f);
		Assert.True(Water.Underwater);
		Level();
		Thing<Water>("Water", 0, 2, 0.3f);
		EngineHost.Run(0.1f);
		// In the second level's water the top spin and jump speed are a fifth of normal: 360 / 5 =
		// 72 and 10 / 5 = 2. Leaving the water restores 360 and 10.
		Assert.Equal(72, P.maxAngularVelocity);
		Assert.Equal(2, P.jumpSpeed);
		SpinUntil(() => !Water.Underwater, 3);
		Assert.Equal(360, P.maxAngularVelocity);
		Assert.Equal(10, P.jumpSpeed);
	}

	[Fact]
	public void BombsKillInsideTheirRadiusAndKillOnContactKills()
	{
		Level();
		// The far bomb goes off after 0.5 s, out of reach. The near one is 1 from the player,
		// inside its 1.5 explosion radius, and goes off after 1 s. The player lives at 0.8 s, is
		// dead by 1.1 s and has respawned by 3.1 s later.
		BombTrigger far = Thing<BombTrigger>("FarBomb", 10, 10, 0.1f, true);
		far.delay = 0.5f;
		BombTrigger bomb = Thing<BombTrigger>("Bomb", 0, 3, 0.1f, true);
		bomb.delay = 1;
		bomb.explosionRadius = 1.5f;
		bomb.oneShotTrigger = true;
		EngineHost.Run(0.8f);
		Assert.True(P.Alive);
		EngineHost.Run(0.3f);
		Assert.False(P.Alive);
		EngineHost.Run(3.1f);
		Assert.True(P.Alive);

		Thing<KillOnContactTrigger>("Spikes", 2, 0, 0.2f);
		Assert.True(SpinUntil(() => !P.Alive, 2));
	}

	[Fact]
	public void AMovingGearBindsToTheGearItTouchesAndOrbitsIt()
	{
		Level();
		Gear first = Named<Gear>("Gear1");
		// The moving gear starts 2.4 below Gear1's centre at the origin, with cogs and slots
		// alternating every 30 degrees, and is switched off. Within 0.1 s it binds to Gear1,
		// becoming its child and moving in to 2; once active it orbits at that distance.
		MovingGear moving = Thing<MovingGear>("MovingGear", 0, -2.4f, 0.5f);
		Scenes.Add<Rigidbody>(moving.gameObject).isKinematic = true;
		moving.innerRadius = 0.3f;
		moving.outerRadius = 0.5f;
		moving.numCogs = 6;
		moving.cogs = new List<float> { 0, 60, 120, 180, 240, 300 };
		moving.slots = new List<float> { 30, 90, 150, 210, 270, 330 };
		moving.parentGear = first;
		moving.angularVelocity = 90;
		moving.isScriptActive = false;
		EngineHost.Run(0.1f);
		Assert.Equal(first.transform, moving.transform.parent);
		Vector3 bound = moving.transform.position;
		Assert.Equal(2, bound.magnitude, 3);
		moving.Activate();
		EngineHost.Run(0.5f);
		Assert.NotEqual(bound, moving.transform.position);
		Assert.Equal(2, moving.transform.position.magnitude, 3);

		// A respawn puts it back where it started, unbound, and it orbits from there.
		P.TakeDamage(3);
		EngineHost.Run(3.1f);
		Assert.True(P.Alive);
		Assert.Null(moving.transform.parent);
		Assert.Equal(first, moving.parentGear);
		Assert.Equal(2.4f, moving.transform.position.magnitude, 3);
	}

	[Fact]
	public void CogsThePlayerTouchesCrumbleAndLeaveTheirGear()
	{
		// Loaded without Level's run, so the crumbling cog prefab gets its trigger and
		// DisintegratingCog before any play.
		EngineHost.LoadScene("1b_musicbox");
		Gear gear = Named<Gear>("Gear1");
		gear.cogsDisintegrate = true;
		gear.disintegratingCog = Scenes.Prefab("Cog");
		SphereCollider sphere = Scenes.Add<SphereCollider>(gear.disintegratingCog);
		sphere.radius = 0.2f;
		sphere.isTrigger = true;
		Scenes.Add<DisintegratingCog>(gear.disintegratingCog);

		// The cog under the player (90 degrees) crumbles after its delay.
		EngineHost.Run(0.3f);
		// The player starts on the cog at 90 degrees. That cog is still among the 12 at 0.3 s and
		// gone by 0.7 s, leaving 11 active DisintegratingCog children.
		Assert.Equal(12, gear.cogs.Count);
		EngineHost.Run(0.4f);
		Assert.DoesNotContain(90f, gear.cogs);
		Assert.Equal(11, gear.GetComponentsInChildren<DisintegratingCog>(false).Length);

		Assert.True(SpinUntil(() => gear.cogs.Count == 0, 4));
		Assert.Empty(gear.GetComponentsInChildren<DisintegratingCog>(false));
	}
}

public class DeathTests : LevelPlay
{
	[Fact]
	public void DeathFreezesSpendsAnExtraLifeFirstAndRespawnsAtTheLastCheckpoint()
	{
		// One extra life is saved before loading. The death that follows the fully charged
		// checkpoint stops time and spends that extra life, leaving the three ordinary lives.
		EncryptedPlayerPrefs.SetInt("numExtraLives", 1);
		Level();
		Jump();
		Checkpoint checkpoint = UnityEngine.Object.FindObjectOfType<Checkpoint>();
		Assert.True(SpinUntil(() => checkpoint.fullyCharged));
		EngineHost.Run(1);
		P.TakeDamage(3);
		Assert.False(P.Alive);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("numExtraLives"));
		Assert.Equal(3, EncryptedPlayerPrefs.GetInt("numLives"));
		// After the respawn the player is back on Gear2 near its top, 6.5 + 2 = 8.5, where the
		// checkpoint is, with full health and the 5 watts gathered before the checkpoint.
		EngineHost.Run(3.1f);
		Assert.True(P.Alive);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(3, P.getHealth());
		Assert.Equal("Gear2", P.parentGear.name);
		Near(new Vector3(0, 8.5f, 0), P.transform.position, 0.6f);
		Assert.Equal(5, PickupManager.Instance.wattsGathered);
	}

	[Fact]
	public void OutOfLivesShowsMoreLivesAndThenGameOver()
	{
		EncryptedPlayerPrefs.SetInt("numLives", 1);
		Level();
		EngineHost.Run(1);
		P.TakeDamage(3);
		EngineHost.Run(3.1f);
		WantMoreLivesScreen moreLives = WantMoreLivesScreen.Instance;
		Assert.True(moreLives.gameObject.activeSelf);
		Assert.Equal(0, Time.timeScale);

		// An extra life bought in the store resumes play.
		Device.Press(moreLives, "OnStoreButtonClicked");
		// An extra life bought while the store is open does not resume play yet; closing the store
		// content does, one frame later.
		Assert.True(StoreContainer.Instance.content.activeSelf);
		EncryptedPlayerPrefs.SetInt("numExtraLives", 1);
		EngineHost.Step();
		Assert.True(moreLives.gameObject.activeSelf);
		StoreContainer.Instance.content.SetActive(false);
		EngineHost.Step();
		Assert.False(moreLives.gameObject.activeSelf);
		Assert.True(P.Alive);

		EngineHost.Run(1.5f);
		P.TakeDamage(3);
		EngineHost.Run(3.1f);
		Assert.True(moreLives.gameObject.activeSelf);
		Device.Press(moreLives, "OnBackButtonClicked");
		Assert.True(GameOverScreen.Instance.gameOverPanel.gameObject.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Device.Press(GameOverScreen.Instance, "OnReplayButtonClicked");
		EngineHost.Step();
		Assert.Equal("1b_musicbox", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(3, EncryptedPlayerPrefs.GetInt("numLives"));
	}

	[Fact]
	public void RespawnSetsBackMovingObjectsAndExplosions()
	{
		MovingObject wall = null;
		GameObject explosion = null;
		// The wall runs from (10, 0) towards (10, 5) at speed 1 and is near (10, 2) after 2 s. The
		// respawn puts it back at its start and turns the active explosion off.
		EngineHost.LoadScene("1b_musicbox");
		EngineHost.BuildScene(() =>
		{
			wall = Scenes.Add<MovingObject>(Scenes.Obj("MovingWall", null, 10, 0));
			wall.speed = 1;
			wall.pathNodes = new List<GameObject> { Scenes.Obj("A", null, 10, 0), Scenes.Obj("B", null, 10, 5) };
			ExplosionManager explosions = Scenes.Add<ExplosionManager>(Scenes.Obj("Explosions"));
			explosion = Scenes.Obj("Explosion", explosions.gameObject);
			explosions.explosions = new[] { explosion };
		});
		EngineHost.Run(2);
		Near(new Vector3(10, 2, 0), wall.transform.position);
		Assert.True(explosion.activeSelf);
		P.TakeDamage(3);
		EngineHost.Run(3.1f);
		Near(new Vector3(10, 0, 0), wall.transform.position, 0.2f);
		Assert.False(explosion.activeSelf);
	}
}

public class CheckpointTests : LevelPlay
{
	[Fact]
	public void ACheckpointChargesPansAwardsEjectsAndStartsWhatWaitsOnIt()
	{
		// The waiting gear, music and ambient sound all name this checkpoint as their start. The
		// pan camera stands at (5, 8.5), level with Gear2's top.
		Level();
		Checkpoint checkpoint = UnityEngine.Object.FindObjectOfType<Checkpoint>();
		Gear waiting = null;
		AudioSource music = null, ambient = null;
		EngineHost.BuildScene(() =>
		{
			waiting = Scenes.MakeGear("Waiting", 10, 0);
			waiting.angularVelocity = 90;
			waiting.activatingCheckpoint = checkpoint;
			waiting.activeMaterial = Scenes.Mat("active");
			GameObject musicObject = Scenes.Obj("Music");
			music = Scenes.Add<AudioSource>(musicObject);
			music.clip = Scenes.Clip("music", 100);
			Scenes.Add<MusicLevel>(musicObject).StartTrigger = checkpoint;
			GameObject ambientObject = Scenes.Obj("Ambient");
			ambient = Scenes.Add<AudioSource>(ambientObject);
			AmbientSound sound = Scenes.Add<AmbientSound>(ambientObject);
			sound.StartTrigger = checkpoint;
			sound.sound = Scenes.Clip("wind", 100);
			Camera pan = Scenes.Add<Camera>(Scenes.Obj("PanCamera", null, 5, 8.5f));
			pan.transform.position = new Vector3(5, 8.5f, -10);
			checkpoint.panCamera = pan;
			checkpoint.cameraPanSpeed = 20;
		});
		Jump();
		Assert.True(SpinUntil(() => checkpoint.lights[1].activeSelf));
		Assert.Same(checkpoint.gameObject, P.lockedObj);
		Assert.NotEqual(0, checkpoint.gear1.transform.eulerAngles.z);
		Assert.True(SpinUntil(() => checkpoint.fullyCharged));
		// The watt on Gear2 gives 5 of the 15 points, as the pickup test shows, so the checkpoint
		// awards the other 10. At full charge the main camera has panned to the pan camera's
		// place.
		Assert.Equal(15, P.bonusPoints);
		Near(new Vector3(5, 8.5f, -10), Camera.main.transform.position);
		EngineHost.Run(0.1f);
		Assert.NotEqual(0, waiting.transform.eulerAngles.z);
		Assert.Equal("active", waiting.renderer.sharedMaterial.name);
		Assert.True(music.isPlaying && ambient.isPlaying);

		EngineHost.Run(4);
		// 4 s later the player is unlocked and ejected more than 0.3 from its new reset point near
		// (0, 8.5) on Gear2, and the camera follows the player again.
		Assert.Null(P.lockedObj);
		Near(new Vector3(0, 8.5f, 0), P.resetPosition, 0.6f);
		Assert.True((P.transform.position - P.resetPosition).magnitude > 0.3f);
		Assert.Equal("Gear2", P.resetParent.name);
		Assert.True(Mathf.Abs(Camera.main.transform.position.x - P.transform.position.x) < 1);
	}
}

public class CheckpointEffectTests : LevelPlay
{
	[Fact]
	public void ChargingShowsTheStartEffectForItsOwnFramesThenTheMidEffect()
	{
		Level();
		Checkpoint checkpoint = UnityEngine.Object.FindObjectOfType<Checkpoint>();
		// The start effect has 2 frames of 0.1 s, the end effect 10.
		checkpoint.vfxEnd.sources = new Vector4[10];
		// The ten sources make the end effect outlast the start effect's 2 frames. The start
		// effect shows first and gives way to the mid effect within 0.4 s, before charging is
		// done.
		Jump();
		Assert.True(SpinUntil(() => checkpoint.vfxStart.gameObject.activeSelf));
		Assert.True(SpinUntil(() => checkpoint.vfxMid.gameObject.activeSelf, 0.4f));
		Assert.False(checkpoint.vfxStart.gameObject.activeSelf);
		Assert.False(checkpoint.fullyCharged);
	}
}

public class PauseAndTimerTests : LevelPlay
{
	[Fact]
	public void EscapeOrBackgroundPausesAndMenuOrReplayAskFirst()
	{
		Level();
		PauseScreen pause = PauseScreen.Instance;
		Device.Key(KeyCode.Escape);
		Assert.True(pause.pausedPanel.gameObject.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Device.Key(KeyCode.Escape);
		Assert.False(pause.pausedPanel.gameObject.activeSelf);
		Assert.Equal(1, Time.timeScale);

		EngineHost.SendApplicationPause(true);
		Assert.Equal(0, Time.timeScale);
		Device.Press(pause, "OnPlayButtonClicked");
		Assert.Equal(1, Time.timeScale);

		Device.Key(KeyCode.Escape);
		Device.Press(pause, "OnMenuButtonClicked");
		Assert.True(pause.areyousurePanel.gameObject.activeSelf);
		Device.Key(KeyCode.Escape);
		Assert.False(pause.areyousurePanel.gameObject.activeSelf);
		Assert.True(pause.pausedPanel.gameObject.activeSelf);
		Assert.Equal("1b_musicbox", Application.loadedLevelName);

		Device.Press(pause, "OnMenuButtonClicked");
		Device.Press(AreYouSureScreen.Instance, "OnYesButtonClicked");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void TheTimerCountsUpAndOnSabotageCountsDownToZero()
	{
		// 0.5 + 1.6 = 2.1 s reads "0:02" counting up. Counting down from sabotage's 120 s, the
		// same time reads "1:58". With the limit cut to 3, the 4.1 s elapsed would pass zero, and
		// the label stops at "0:00".
		Level();
		EngineHost.Run(1.6f);
		Assert.Equal("0:02", TimeLabel.Instance.timeLabel.text);
		Level("5D_sabotage");
		EngineHost.Run(1.6f);
		Assert.Equal("1:58", TimeLabel.Instance.timeLabel.text);
		TimeLabel.Instance.sabotageTime = 3;
		EngineHost.Run(2);
		Assert.Equal("0:00", TimeLabel.Instance.timeLabel.text);
	}

	[Fact]
	public void TheSabotageClockResumesFromTheCheckpointsTimeAfterADeath()
	{
		Level("5D_sabotage");
		Jump();
		Checkpoint checkpoint = UnityEngine.Object.FindObjectOfType<Checkpoint>();
		Assert.True(SpinUntil(() => checkpoint.fullyCharged));
		// stored is the clock's whole seconds at full charge. After the death the clock resumes
		// from there, without the 3 s lived after it. With stored 20 it reads 120 - 20 = 100 s,
		// "1:40"; the formula holds for stored from 1 to 60.
		int stored = (int)Globals.CurrentTime;
		EngineHost.Run(3);
		P.TakeDamage(3);
		EngineHost.Run(3.1f);
		string expected = "1:" + (120 - 60 - stored).ToString("D2");
		Assert.Equal(expected, TimeLabel.Instance.timeLabel.text);
	}
}

public class FinishTests : LevelPlay
{
	[Fact]
	public void TheFinishLineScoresSavesAndNextLoadsTheFollowingLevelWithItsUnlockShown()
	{
		// Watts start at 100 so the level's 5 can be seen added, 105. The finish scores 20 for two
		// stars, which also makes it the high score. Input is turned off, and the first score
		// slot, its stars and the level's icon name are saved.
		EncryptedPlayerPrefs.SetInt("watts", 100);
		Level();
		Finish();
		ScoreBreakdownScreen breakdown = ScoreBreakdownScreen.Instance;
		Assert.Equal("20", breakdown.totalLabel.text);
		Assert.Equal("20", breakdown.highScoreLabel.text);
		Assert.True(breakdown.star2.gameObject.activeSelf && !breakdown.star3.gameObject.activeSelf && breakdown.noStar3.gameObject.activeSelf);
		Assert.False(InputManager.Instance.enabled);
		Assert.Equal(20, EncryptedPlayerPrefs.GetInt("1b_musicbox1"));
		Assert.Equal(2, EncryptedPlayerPrefs.GetInt("1b_musicboxStars1"));
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("1bMusicBox"));
		Assert.Equal(105, EncryptedPlayerPrefs.GetInt("watts"));
		Assert.Equal("105", WattManager.Instance.totalWattsLabels[0].text);

		Device.Press(breakdown, "OnPanelClicked");
		LevelCompleteScreen complete = LevelCompleteScreen.Instance;
		Assert.True(complete.gameObject.activeSelf);
		Assert.Equal(20, UnityEngine.Object.FindObjectOfType<PostScoreTrigger>().scoreToPost);
		Assert.Equal("20", complete.score1.text);
		Assert.True(complete.score1Star2.gameObject.activeSelf && !complete.score1Star3.gameObject.activeSelf);
		Device.Press(complete, "OnNextLevelButtonClicked");
		Assert.Equal("1d_carousel", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);

		// The Menu shows the carousel unlock. Once that has closed, and with stage one already
		// opened, the stage button goes straight to the level list, where level three is enabled
		// and level two shows its second star.
		Load("Menu");
		Assert.Equal("1cCarousel", LevelUnlockScreen.Instance.sprite.spriteName);
		EngineHost.Run(3.5f);
		EncryptedPlayerPrefs.SetInt("openedStage0", 1);
		Device.Press(MainMenu.Instance, "OnStartButtonClicked");
		Device.Click(MainMenu.Instance.stageOneButton);
		Assert.True(StageSelect.Instance.panel1LevelButtons[2].isEnabled);
		Assert.Equal("scorestar", StageSelect.Instance.panel1Stars[1].stars[1].spriteName);
	}

	[Fact]
	public void TheFiveBestScoresAreKeptInOrderWithTheirStars()
	{
		int[] earlier = { 50, 40, 20, 15, 10 };
		int[] earlierStars = { 3, 3, 3, 1, 1 };
		for (int i = 0; i < 5; i++)
		{
			EncryptedPlayerPrefs.SetInt("1b_musicbox" + (i + 1), earlier[i]);
			EncryptedPlayerPrefs.SetInt("1b_musicboxStars" + (i + 1), earlierStars[i]);
		}
		Level();
		EngineHost.Run(1);
		P.TakeDamage(3);
		EngineHost.Run(3.1f);
		Finish();
		Assert.Equal("50", ScoreBreakdownScreen.Instance.highScoreLabel.text);
		int[] expected = { 50, 40, 20, 20, 15 };
		// The new 20 (2 stars) goes below the earlier 20, and the 10 drops out.
		int[] stars = { 3, 3, 3, 2, 1 };
		LevelCompleteScreen complete = LevelCompleteScreen.Instance;
		for (int i = 0; i < 5; i++)
		{
			Assert.Equal(expected[i], EncryptedPlayerPrefs.GetInt("1b_musicbox" + (i + 1)));
			Assert.Equal(stars[i], EncryptedPlayerPrefs.GetInt("1b_musicboxStars" + (i + 1)));
			Assert.Equal(expected[i].ToString(), complete.scores[i].text);
			Assert.Equal(stars[i] == 3, complete.stars[i][2].gameObject.activeSelf);
			Assert.Equal(stars[i] < 3, complete.noStars[i][2].gameObject.activeSelf);
		}
	}

	[Fact]
	public void FinishingALevelSavesItsOwnIconNameForTheCinematicsMenu()
	{
		Level("1d_carousel");
		Finish();
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("1cCarousel"));
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("1aTinToy"));
	}

	// The unlock of the level after 3b_printingpress / 5C_bomb shows after the first finish only.
	[Theory]
	[InlineData("3b_printingpress")]
	[InlineData("5C_bomb")]
	public void TheNextLevelsUnlockIsShownOnce(string scene)
	{
		// Each round finishes the level and goes on to the Menu, loaded by hand when Next went
		// elsewhere. Only the first round shows the unlock, and the 3.5 s run lets it close before
		// the next round.
		for (int round = 0; round < 2; round++)
		{
			Level(scene);
			Finish();
			Device.Press(ScoreBreakdownScreen.Instance, "OnPanelClicked");
			Device.Press(LevelCompleteScreen.Instance, "OnNextLevelButtonClicked");
			if (Application.loadedLevelName != "Menu")
				Load("Menu");
			Assert.Equal(round == 0, LevelUnlockScreen.Instance.gameObject.activeSelf);
			EngineHost.Run(3.5f);
		}
	}
}

public class CutsceneAndSharingTests : LevelPlay
{
	[Fact]
	public void TouchesAdvanceAnInLevelCutsceneWhileControlsAndTimerAreOff()
	{
		// The frame delay of 100 means frames change only on touches. One step after the build,
		// the manual trigger has started the cutscene, hiding the timer and turning off spinning
		// and jumping.
		Level();
		UITexture display = null;
		EngineHost.BuildScene(() =>
		{
			GameObject holder = Scenes.Obj("InLevelCutscene", TimeLabel.Instance.transform.parent.gameObject);
			display = Scenes.Add<UITexture>(Scenes.Obj("Display", holder));
			CutsceneController cutscene = Scenes.Add<CutsceneController>(display.gameObject);
			cutscene.cutsceneDisplay = display;
			cutscene.textures = Scenes.Textures("frame", 3);
			cutscene.frameDelay = 100;
			cutscene.background = Scenes.Sprite(holder, "Background");
			Scenes.Add<ManualCutsceneTrigger>(Scenes.Obj("Trigger", holder)).cutsceneController = cutscene;
		});
		EngineHost.Step();
		Assert.False(TimeLabel.Instance.timeLabel.gameObject.activeSelf);
		Assert.False(Controller.Instance.clockwiseEnabled || P.jumpEnabled);
		// A tap shows the next frame instead of jumping. After the third tap and a step, the
		// display is gone and the timer and controls are back.
		Device.Tap(new Vector2(100, 400));
		Assert.Equal("frame1", display.mainTexture.name);
		Assert.Equal("Gear1", P.parentGear.name);
		Device.Tap(new Vector2(100, 400));
		Device.Tap(new Vector2(100, 400));
		EngineHost.Step();
		Assert.False(display.gameObject.activeSelf);
		Assert.True(TimeLabel.Instance.timeLabel.gameObject.activeSelf);
		Assert.True(Controller.Instance.clockwiseEnabled && P.jumpEnabled);
	}

	[Fact]
	public void InviteAndPostScoreRunTheirFlowsWithTheLevelsScore()
	{
		Level();
		Finish();
		Device.Press(ScoreBreakdownScreen.Instance, "OnPanelClicked");
		// The engine log goes to a captured console and is put back in finally, so a failing click
		// does not leave Console redirected. Occurrences are counted by splitting the log on a
		// string and taking the pieces minus one.
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		EngineHost.LogToConsole = true;
		Console.SetOut(output);
		try
		{
			// Each click runs its own flow once, whatever was clicked before it.
			Device.Click(Named<UIButton>("PostScoreButton"));
			Device.Click(Named<UIButton>("PostScoreButton"));
			Device.Click(Named<UIButton>("InviteButton"));
			Device.Click(Named<UIButton>("PostScoreButton"));
		}
		finally
		{
			Console.SetOut(console);
			EngineHost.LogToConsole = false;
		}
		string log = output.ToString();
		Assert.Equal(3, log.Split("graph request POST me/scores?score=20&").Length - 1);
		Assert.Equal(1, log.Split("Reauthentication succeeded!").Length - 1);
		Assert.Equal(1, log.Split("Dialog Success! Message: fbconnect://success?dialog=apprequests").Length - 1);
	}
}
