using UnityEngine;

/// <summary>
/// The explosions of a bomb level. Reset hides the ones that have gone off, so they can go off again
/// after a respawn.
/// </summary>
public class ExplosionManager : MonoBehaviour
{
	public GameObject[] explosions;

	public void Reset()
	{
		foreach (GameObject explosion in explosions)
		{
			explosion.SetActive(false);
		}
	}
}
