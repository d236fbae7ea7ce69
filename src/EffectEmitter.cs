using UnityEngine;

/// <summary>
/// An effect area (steam vent) that messages switch on and off. Switched on while the player is
/// inside, it runs EffectOnActivation; when the player enters while it is on, EffectOnCollide.
/// </summary>
public class EffectEmitter : GameScript
{
	public ParticleSystem effect;

	protected Player player;
	protected bool playerInside;

	public virtual void Start()
	{
		player = (Player) Globals.GetVariable("Player");
	}

	public virtual void Update()
	{
		if (effect)
		{
			effect.enableEmission = isScriptActive;
		}
	}

	public override void Activate()
	{
		base.Activate();

		if (playerInside)
		{
			EffectOnActivation();
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (player && other.gameObject == player.gameObject)
		{
			playerInside = true;

			if (isScriptActive)
			{
				EffectOnCollide();
			}
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (player && other.gameObject == player.gameObject)
		{
			playerInside = false;
		}
	}

	public virtual void EffectOnActivation() {}

	public virtual void EffectOnCollide() {}
}
