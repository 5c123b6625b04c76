/*
 * Asset naming a beast, with its element and base stats.
 */
using UnityEngine;

namespace BeastBreaker.Data {
public class BeastIdentity : ScriptableObject {
	public string displayName;
	public string element;

	[Header("Base Stats")]
	public int strength;
	public int defense;
	public int aggro;
}
}
