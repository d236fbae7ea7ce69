using UnityEngine;
using System.Collections;

// This script displays the number of watts that have been spent by the
// player. The label that it updates will have the part that this script is attached
// with.

// the UI label that needs to be updated
[RequireComponent (typeof(UILabel))]
public class WattIndicator : MonoBehaviour
{
    UILabel label;

    void Start()
    {
        label = GetComponent<UILabel>();
        StartCoroutine(UpdateAtInterval(1f));
    }

    IEnumerator UpdateAtInterval(float interval)
    {
		// A non-positive interval would loop without waiting, so it exits without ever setting the
		// label.
		if (interval <= 0f)
            yield break;

		while (true) {
			// A missing key shows 0.
			label.text = EncryptedPlayerPrefs.GetInt("watts", 0).ToString();
        	yield return new WaitForSeconds(interval);
		}
		
    }
}
