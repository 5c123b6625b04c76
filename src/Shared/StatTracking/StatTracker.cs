/*
 * Keeps one StatData per id. RegisterStat creates or replaces it with a zero value, and ModifyStat
 * adds to that value, by one by default. ModifyStat on an unregistered id throws
 * KeyNotFoundException.
 */
using System.Collections.Generic;

namespace BeastBreaker.Shared.StatTracking {
public class StatTracker<TId> {
	Dictionary<TId, StatData> stats = new Dictionary<TId, StatData>();

	public IEnumerable<StatData> allStats { get {
		return stats.Values;
	}}

	//--------------------------------------------------------------------------------------------------
	public void RegisterStat(TId id, string displayName, float weight, bool isPositive) {
		stats[id] = new StatData { displayName = displayName, weight = weight, isPositive = isPositive };
	}

	//--------------------------------------------------------------------------------------------------
	public void ModifyStat(TId id, float amount = 1) {
		stats[id].value += amount;
	}
}
}
