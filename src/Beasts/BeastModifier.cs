/*
 * A beast's strength or weakness, tied to one condition type.
 */
using BeastBreaker.Beasts.Conditions;

namespace BeastBreaker.Beasts {
public class BeastModifier {
	public enum Type { Strength, Weakness }

	public Type type;
	public BeastConditionType conditionType;
}
}
