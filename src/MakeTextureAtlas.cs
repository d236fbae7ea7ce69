using UnityEngine;

/// <summary>
/// Its Start and Update are empty; the class only holds atlas settings.
/// </summary>
public class MakeTextureAtlas : GameScript {
	
	public string savePath;
	public string atlasName;
	
	public Texture2D[] texturesToPack;
	public int padding = 4;
	public int maxDimension = -1;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
