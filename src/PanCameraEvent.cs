/*
 * Declares a CameraEvent subtype that adds no members of its own.
 */
using UnityEngine;

public class PanCameraEvent : CameraEvent {
}
