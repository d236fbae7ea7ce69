using UnityEngine;

/// <summary>
/// A short text ("+5") shown where it is made; it rises and removes itself after lifetime seconds.
/// </summary>
public class FloatingText : MonoBehaviour
{
	public string text;
	public float riseSpeed = 1;
	public float lifetime = 1;

	void Start()
	{
		Destroy(gameObject, lifetime);
	}

	void Update()
	{
		transform.position += Vector3.up * riseSpeed * Time.deltaTime;
	}
}
