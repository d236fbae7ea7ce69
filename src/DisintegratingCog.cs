using UnityEngine;
using System.Collections;

/// <summary>
/// A cog that a Gear with cogsDisintegrate spawns on each of its cog angles. The player touching
/// it starts it crumbling: after disintegrateDelay its angle leaves its gear's cogs, so nothing
/// binds there again, and the cog hides.
/// </summary>
public class DisintegratingCog : MonoBehaviour
{
	public float cogAngle;
	public float disintegrateDelay = 0.5f;

	private bool disintegrating;

	void OnTriggerEnter(Collider otherCollider)
	{
		if (!disintegrating && otherCollider.CompareTag("Player"))
		{
			disintegrating = true;
			StartCoroutine(Disintegrate());
		}
	}

	IEnumerator Disintegrate()
	{
		yield return new WaitForSeconds(disintegrateDelay);
		transform.parent.GetComponent<Gear>().cogs.Remove(cogAngle);
		gameObject.SetActive(false);
	}
}
