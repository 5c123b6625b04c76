/*
 * Turns an angle in degrees, counterclockwise from +x, and a length into a vector: 90 and 2 give
 * about (0, 2).
 */
using UnityEngine;

namespace Vo {
public static class VoHelp2D {
	//--------------------------------------------------------------------------------------------------
	public static Vector2 GetVector(float degrees, float length) {
		float radians = degrees*Mathf.Deg2Rad;
		return new Vector2(Mathf.Cos(radians), Mathf.Sin(radians))*length;
	}
}
}
