/*
 * Shake size as an offset length, and its duration in seconds.
 */
namespace BeastBreaker {
[System.Serializable]
public class ShakeDefinition {
	public float strength;
	public float duration;
}
}
