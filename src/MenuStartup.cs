/*
 * On scene start, marks the first level and the first stage as unlocked in PlayerPrefs if their
 * flags read 0, then destroys the assigned startup object.
 */
using UnityEngine;

public class MenuStartup : MonoBehaviour {
	
	public GameObject startUpItem;
	
	string[] levelNames = {
			"Tin Toy","Music Box","Cuckoo Clock","Carousel","Bicycle","Record Player","Sewing Machine",
			"Grandfather Clock","Printing Press","Compactor","Generator","Incinerator","Airplane","Telescope","Booby Trap","Train","Tank","Warship","Rocket","Bomb","Sabotage"
	};
	string[] stageNames = {
		"Toy Shop","Estate","Factory","Adventure","War"
	};
	
	void Start () 
	{
		// this is so the unlocked level stuff works, no matter what
		if (PlayerPrefs.GetInt("Tin Toy") == 0)
		{
			// GetInt returns 0 for a missing key, so a first run is covered too. Any stored value
			// other than 0 is left unchanged.
			PlayerPrefs.SetInt("Tin Toy", 1);
		}
		if (PlayerPrefs.GetInt("Toy Shop") == 0)
		{
			PlayerPrefs.SetInt("Toy Shop", 1);
		}
		
		Destroy(startUpItem);
	}
}
