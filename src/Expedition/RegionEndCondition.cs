using UnityEngine;

namespace BeastBreaker.Expedition
{
	public enum RegionEndCondition
	{
		/// <summary>
		/// First member is zero, so an unset value reads as None.
		/// </summary>
		None,
		/// <summary>
		/// End condition set to quit expedition
		/// </summary>
		Quit,
		SettlementDestroyed,
		FightInitiatedByPlayer,
		FightInitiatedByBeast
	}
}
