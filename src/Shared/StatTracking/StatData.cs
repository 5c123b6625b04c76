/*
 * One tracked stat: its label, weight, sign and accumulated value.
 */
namespace BeastBreaker.Shared.StatTracking {
public class StatData {
	public string displayName;
	public float weight;
	public bool isPositive;
	public float value;
}
}
