/*
 * Jitters its local position around a rest point for a shake's duration, each frame by the shake's
 * strength in a random direction, then returns to rest. A shake started mid-shake restarts the
 * timer but keeps the first rest point.
 */
using UnityEngine;
using Vo;

namespace BeastBreaker {
public class CameraShaker : MonoBehaviour {
	Vector3 restPosition;
	ShakeDefinition shake;
	float timeLeft;

	//--------------------------------------------------------------------------------------------------
	public void Shake(ShakeDefinition shake) {
		if(timeLeft<=0) {
			restPosition = transform.localPosition;
		}
		this.shake = shake;
		timeLeft = shake.duration;
	}

	//--------------------------------------------------------------------------------------------------
	void Update() {
		if(timeLeft<=0) {
			return;
		}

		timeLeft -= Time.deltaTime;
		transform.localPosition = timeLeft>0 ?
			restPosition+(Vector3)VoHelp2D.GetVector(Random.value*360f, shake.strength) : restPosition;
	}
}
}
