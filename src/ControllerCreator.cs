/*
 * Places the controller prefab under the left or right anchor chosen by ControlLeft.
 */
using UnityEngine;

public class ControllerCreator : MonoBehaviour {

    public Transform controllerLeftPosition;
    public Transform controllerRightPosition;
    public GameObject controllerPrefab;

    public float scale;
    
    void Awake() {
        
        // Right is the default, so stored values other than 1 and 0 also give right.
        Transform controlPosition = controllerRightPosition;
        
        if (EncryptedPlayerPrefs.GetInt("ControlLeft") == 1) controlPosition = controllerLeftPosition;
        else if (EncryptedPlayerPrefs.GetInt("ControlLeft") == 0) controlPosition = controllerRightPosition;

        GameObject controller = NGUITools.AddChild(controlPosition.gameObject, controllerPrefab);

        Vector3 position = controller.transform.position;
        // The controller is set 5 units beyond this object on z.
        position.z = transform.position.z+5;
        controller.transform.position = position;
    }
}
