/*
 * Kinds of essence, with None meaning no essence.
 */
namespace BeastBreaker.Shared {
public enum EssenceType {
	None,
	Attack,
	Defense,
	Heal
}
}
