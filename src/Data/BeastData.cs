/*
 * Pairs a beast identity with the level it has.
 */
namespace BeastBreaker.Data {
public class BeastData {
	public BeastIdentity identity;
	public int level;

	//--------------------------------------------------------------------------------------------------
	public BeastData(BeastIdentity identity, int level) {
		this.identity = identity;
		this.level = level;
	}
}
}
