/*
 * Identifiers for the stats counted during an expedition.
 */
namespace BeastBreaker.Expedition {
public enum TrackingStatId {
	CompanionsUsed,
	BeastTraitsRevealed,
	ResourcesCollected
}
}
