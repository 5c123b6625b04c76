/*
 * Wraps a beast's starting numbers in Resources. Strength, defense and aggro are copied from its
 * identity, and level comes from the argument. It also starts an empty modifier list.
 */
using System.Collections.Generic;
using BeastBreaker.Data;
using BeastBreaker.Resources;

namespace BeastBreaker.Beasts {
public class BeastStats {
	public Resource strength;
	public Resource defense;
	public Resource level;
	public Resource aggro;
	public List<BeastModifier> modifiers = new List<BeastModifier>();

	//--------------------------------------------------------------------------------------------------
	public BeastStats(BeastIdentity identity, int level) {
		strength = new Resource(identity.strength);
		defense = new Resource(identity.defense);
		this.level = new Resource(level);
		aggro = new Resource(identity.aggro);
	}
}
}
