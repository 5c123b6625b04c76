/*
 * Conditions that a beast modifier can name.
 */
namespace BeastBreaker.Beasts.Conditions {
public enum BeastConditionType {
	Day,
	Night,
	Death,
	Natural,
	Cast
}
}
