/*
 * Shows the splash for three seconds and then loads the Menu scene. loadMenu starts an async load
 * of the same scene with activation held back.
 */
using UnityEngine;
using System.Collections;

public class SplashScreen : MonoBehaviour {

	AsyncOperation async = null;

	// Use this for initialization
	void Start () {
	
		StartCoroutine(runSplashScreen());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public IEnumerator runSplashScreen() {

		yield return new WaitForSeconds(3f);

		Application.LoadLevel("Menu");
	}

	public IEnumerator loadMenu() {

        async = Application.LoadLevelAsync("Menu");
        // With activation off, the loaded scene is not shown until this flag is set back to true.
        async.allowSceneActivation = false;

        yield return async;
	}
}
