using BeastBreaker.Beasts;
using BeastBreaker.Shared;
using BeastBreaker.Shared.StatTracking;

namespace BeastBreaker.Data {
// What the expedition hands on to the duel.
public class TrackingData {
	public BeastIdentity beastIdentity;
	public BeastStats beastStats;
	public EssenceType essenceType;
	public int essenceStrength;
	public ConsumableData[] consumables;
	public bool didPlayerStartFight;
	public StatData[] stats;
}
}
