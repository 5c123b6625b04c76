/*
 * State of an expedition: the beast it concerns.
 */
using BeastBreaker.Data;

namespace BeastBreaker.Expedition {
public class ExpeditionData {
	public BeastData beast;
}
}
