/*
 * Static touch helpers report a touch's phase and screen position by index. Reorient places a
 * transform around a target by turning a stored start offset and rotation through yaw x. Callers
 * set startDirection, startRotation and x before calling it.
 */
using UnityEngine;

public class MyTouch
{
	public static Vector3 startDirection;

	public static Quaternion startRotation;
	static float touchCount;
	public static Quaternion rotation;
	public static float x;
	public static bool onPointDown(int index){
		// The index must be below Input.touchCount. This check only ensures that some touch
		// exists.
		if (Input.touchCount >= 1) {
			if(Input.GetTouch(index).phase == TouchPhase.Began){
				return true;
			}
		}
		return false;
	}
	public static bool onPointUp(int index){
		if (Input.touchCount >= 1) {
			if(Input.GetTouch(index).phase == TouchPhase.Ended){
				return true;
			}
		}
		return false;
	}
	public static Vector3 getPointPosition(int index){
		Vector3 rs = Vector3.zero;
		if (Input.touchCount >= 1) {
			// With no touches the result is zero, and otherwise it is a screen position in pixels
			// with z of 0.
			rs = Input.touches[index].position;
		}
		return rs;
	}

	
	public static bool onPointHold(int index){
		if (Input.touchCount >= 1) {
			if(Input.GetTouch(index).phase == TouchPhase.Moved || Input.GetTouch(index).phase == TouchPhase.Stationary){
				return true;
			}
		}
		return false;
	}
	public static Vector3 positionTo;
	public static void updateRotateAroundPoint(Transform transform, Vector3 target){

	}

	public static void Reorient(Transform transform, Vector3 target) {
		// Yaw of x degrees about world Y. For example, x = 90 turns an offset of (0, 0, 5) into
		// (5, 0, 0) from the target.
		rotation =  Quaternion.Euler(0, x, 0);
		transform.rotation = rotation * startRotation;
		transform.position = rotation * startDirection + target;
	}
}
