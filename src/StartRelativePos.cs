/*
 * Awake sets the object's local y to the camera's top or bottom visible edge, chosen by lockType,
 * plus y_var; x and z stay as they are.
 */
using UnityEngine;

public class StartRelativePos : MonoBehaviour {
    public eLockType lockType;

    public float y_var;

    void Awake() {
        Vector3 pos = transform.localPosition;

        if (lockType == eLockType.UP) {
            pos.y = CameraController.GetMaxVisibleY + y_var;
        } else {
            pos.y = CameraController.GetMinVisibleY + y_var;
        }
        transform.localPosition = pos;
    }
}
