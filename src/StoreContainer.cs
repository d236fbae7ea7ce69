using UnityEngine;

/// <summary>
/// Holds the store's root object, which the store buttons of every screen show.
/// </summary>
public class StoreContainer : MonoBehaviour
{
	private static StoreContainer _instance;

	public GameObject content;

	public static StoreContainer Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(StoreContainer)) as StoreContainer;
			}
			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;
	}
}
