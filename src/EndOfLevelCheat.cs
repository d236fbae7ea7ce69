/*
 * On double click, moves the player to newPosition, clears its parent gear, and moves the camera's
 * x and y to match.
 */
using UnityEngine;

public class EndOfLevelCheat : MonoBehaviour 
{
	public Vector3 newPosition;
	
	void OnDoubleClick()
	{
		Player.Instance.transform.position = newPosition;
		Player.Instance.parentGear = null;
		
		Vector3 camPosition = Camera.main.transform.position;
		camPosition.x = newPosition.x;
		camPosition.y = newPosition.y;
		Camera.main.transform.position = camPosition;
	}
}
