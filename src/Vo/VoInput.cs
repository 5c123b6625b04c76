/*
 * GetTap reports a left-button press with the mouse's screen position, or null on frames without
 * one. WorldPos casts the camera ray for a screen point onto the plane through planePoint with
 * normal planeNormal; a ray parallel to that plane divides by zero.
 */
using UnityEngine;

public class VoInput : VoSingleton<VoInput> {
	public class Tap {
		public Vector3 pos;
	}

	//--------------------------------------------------------------------------------------------------
	public Tap GetTap() {
		if(!Input.GetMouseButtonDown(0)) {
			return null;
		}
		return new Tap { pos = Input.mousePosition };
	}

	//--------------------------------------------------------------------------------------------------
	public static Vector3 WorldPos(Vector3 screenPos, Vector3 planeNormal, Vector3 planePoint, Camera camera) {
		var ray = camera.ScreenPointToRay(screenPos);
		float distance = Vector3.Dot(planePoint-ray.origin, planeNormal)/Vector3.Dot(ray.direction, planeNormal);
		return ray.origin+ray.direction*distance;
	}
}
