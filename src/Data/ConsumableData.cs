/*
 * Asset for a consumable: its name, craft cost and uses.
 */
using UnityEngine;

namespace BeastBreaker.Data {
public class ConsumableData : ScriptableObject {
	public string displayName;
	public int craftCost;
	public int uses;
}
}
