/*
 * Loads the scene at build index 1 once this object starts.
 */
using UnityEngine;

public class LoadScene : MonoBehaviour
{	
	void Start()
	{
		Application.LoadLevel(1);
	}
}
