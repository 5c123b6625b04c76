/*
 * Binds a region's stats to the HUD. Resource views get their resources once per region, while the
 * essence line and three item slots are rewritten whenever the stats report an item change.
 */
using UnityEngine;
using TMPro;

using BeastBreaker.Resources;
using BeastBreaker.Data;

namespace BeastBreaker.Expedition {
public class RegionStatsView : MonoBehaviour {
	public ResourceView materialView;
	public ResourceView gearView;
	public ResourceView reconView;
	public ResourceView crystalView;
	public ResourceView turnsView;
	public TMP_Text essenceField;
	public TMP_Text item1Field;
	public TMP_Text item2Field;
	public TMP_Text item3Field;

	Region region;

	//--------------------------------------------------------------------------------------------------
	public void SetRegion(Region region) {
		if(this.region!=null) {
			// The previous region is unsubscribed first, so only the bound region updates the
			// fields.
			this.region.stats.onUpdateItems -= UpdateItems;
		}

		this.region = region;
		region.stats.onUpdateItems += UpdateItems;

		materialView.SetResource(region.stats.materials);
		gearView.SetResource(region.stats.gear);
		reconView.SetResource(region.stats.recon);
		crystalView.SetResource(region.stats.crystals);
		turnsView.SetResource(region.stats.turns);

		UpdateItems();
	}

	//--------------------------------------------------------------------------------------------------
	void UpdateItems() {
		// A "+" marks essence whose strength is above 1.
		string strengthMark = region.stats.essenceStrength>1 ? "+" : "";
		essenceField.text = string.Format("Essence: {0}{1}", region.stats.essence, strengthMark);

		// Reads slots 0 to 2, so the consumables array needs at least three entries.
		item1Field.text = "Item 1: "+GetConsumableName(region.stats.consumables[0]);
		item2Field.text = "Item 2: "+GetConsumableName(region.stats.consumables[1]);
		item3Field.text = "Item 3: "+GetConsumableName(region.stats.consumables[2]);
	}

	//--------------------------------------------------------------------------------------------------
	string GetConsumableName(ConsumableData consumableData) {
		// An empty slot shows "None". A filled slot shows its name and uses, so a name X with 2
		// uses becomes "X (2)".
		if(consumableData==null) {
			return "None";
		}
		return string.Format("{0} ({1})", consumableData.displayName,consumableData.uses);
	}
}
}
