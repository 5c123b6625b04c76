using UnityEngine;

public class VoSingleton<T> : MonoBehaviour where T : VoSingleton<T> {
	public static T I { get; private set; }

	//--------------------------------------------------------------------------------------------------
	public virtual void Awake() {
		I = (T)this;
	}
}
