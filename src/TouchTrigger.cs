/*
 * While the script is active, calls OnActivate on a completed tap: a left-mouse press then release
 * on non-mobile platforms, or the first touch ending on Android or iPhone.
 */
using UnityEngine;

public class TouchTrigger : ScriptTrigger
{
	protected bool mouseWasDown = false;


	void Start() {
		
	}

	void Update() {
		if (isScriptActive == true)
		{
			if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
			{
	       		if (Input.GetMouseButtonDown(0))
				{
					mouseWasDown = true;
				}
				// The flag ignores a release whose press this script did not see.
				if (Input.GetMouseButtonUp(0) && mouseWasDown == true)
				{
	                OnActivate();
					mouseWasDown = false;
				}
			}
			else if (Input.touchCount > 0) {
				// grab the first touch object
				Touch touch = Input.GetTouch( 0 );
				
				if ( touch.phase == TouchPhase.Ended ) {
	                OnActivate();
				}
			}
		}
	}
}
