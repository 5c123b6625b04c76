/*
 * Holds the running state of one expedition: five resource counters starting at zero, the essence
 * carried, three consumable slots, the beast buffs and how the fight starts. Its two callbacks are
 * meant for announcing buff and item changes, but nothing here invokes them.
 */
using System;
using BeastBreaker.Data;
using BeastBreaker.Resources;
using BeastBreaker.Shared;

namespace BeastBreaker.Expedition {
public class RegionStats {
	public enum AttackType { Normal, Ambush, Ambushed }

	// Synonyms share a value: a destroyed crystal is Broken (None).
	public enum BeastBuffType {
		None,
		Broken = None,
		Strength,
		Defense,
		Armour = Defense,
		Aggression,
		Aggro = Aggression,
		Level,
		/// <summary>
		/// Because names share values, ToString on Level or Resiliance may print either name.
		/// </summary>
		Resiliance = Level,
		Speed,
		CrystalExperience,
		Stats,
		Health,
		Resources,
		Traits
	}

	public class BeastBuff {
		public BeastBuffType type;
		public bool wasDiscovered;
		public bool wasActivated;
	}

	public Resource materials = new Resource(0);
	public Resource gear = new Resource(0);
	public Resource recon = new Resource(0);
	public Resource crystals = new Resource(0);
	public Resource turns = new Resource(0);

	public EssenceType essence;
	public int essenceStrength;
	public ConsumableData[] consumables = new ConsumableData[3];
	public BeastBuff[] beastBuffs;
	public AttackType attackType;

	public Action onUpdateBuffs;
	public Action onUpdateItems;
}
}
