/*
 * An exception that carries the condition under which a region ended.
 */
using UnityEngine;
using RSG;

namespace BeastBreaker.Expedition {
public class RegionCompleteException : System.Exception {
	public RegionEndCondition endCondition;

	public RegionCompleteException(RegionEndCondition endCondition) : base("BeastBreaker Fight Complete") {
		this.endCondition = endCondition;
	}
}
}
