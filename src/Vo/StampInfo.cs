/// <summary>
/// Timing of one floating stamp: seconds shown and rise speed per second.
/// </summary>
[System.Serializable]
public class StampInfo {
	public float duration = 1.5f;
	public float riseSpeed = 20f;
}
