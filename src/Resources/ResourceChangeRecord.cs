/*
 * Carries the signed delta of one change to a Resource.
 */
namespace BeastBreaker.Resources {
public class ResourceChangeRecord {
	public int changeAmount;
}
}
