using UnityEngine;

/// <summary>
/// One level as the menus list it: the scene to load and the icon sprite that stands for it.
/// </summary>
[System.Serializable]
public class Level
{
	public string sceneName;
	public string iconName;
}
