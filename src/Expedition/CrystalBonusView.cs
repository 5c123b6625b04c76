/*
 * Lists a region's beast buffs as numbered TextMeshPro rich-text lines. It redraws them whenever
 * the region's stats report a buff change.
 */
using UnityEngine;
using TMPro;

namespace BeastBreaker.Expedition {
public class CrystalBonusView : MonoBehaviour {
	public PrefabPool textPool;
	Region region;

	//--------------------------------------------------------------------------------------------------
	public void SetRegion(Region region) {
		// Unsubscribing from the previous region first keeps that region's updates from redrawing
		// this view.
		if(this.region!=null) {
			this.region.stats.onUpdateBuffs -= UpdateDisplay;
			this.region = null;
		}

		this.region = region;
		this.region.stats.onUpdateBuffs += UpdateDisplay;
		UpdateDisplay();
	}

	//--------------------------------------------------------------------------------------------------
	void UpdateDisplay() {
		textPool.DespawnAll();
		for(int i=0; i<region.stats.beastBuffs.Length; ++i) {
			var buff = region.stats.beastBuffs[i];
			var textField = textPool.Spawn<TMP_Text>();

			// A buff shows as "???" until it is discovered, and types without a case fall back to
			// their enum name.
			string text = "???";
			if(buff.wasDiscovered) {
				switch(buff.type) {
					case RegionStats.BeastBuffType.Broken:
						text = "Destroyed!";
						break;
					case RegionStats.BeastBuffType.Strength:
						text = "Increased Strength";
						break;
					case RegionStats.BeastBuffType.Defense:
						text = "Increased Defense";
						break;
					case RegionStats.BeastBuffType.Aggression:
						text = "Lowered Aggression";
						break;
					case RegionStats.BeastBuffType.Speed:
						text = "Increased Speed";
						break;
					case RegionStats.BeastBuffType.Level:
						text = "Increased Level";
						break;
					default:
						text = buff.type.ToString();
						break;

				}
			}

			// Activated buffs are yellow with an asterisk. For example, a discovered and activated
			// Speed buff at index 1 renders "<color=yellow>2: Increased Speed*</color>".
			string color = buff.wasActivated ? "yellow" : "white";
			string extra = buff.wasActivated ? "*" : "";
			textField.text = string.Format(
				"<color={0}>{1}: {2}{3}</color>", color, i+1, text, extra);
		}
	}
}
}
