/*
 * Fills a beast's stat panel in two steps. SetBeastStats keeps the stats and element and writes
 * placeholders. Each Reveal call then swaps one placeholder for the kept value. SetBeastStats must
 * run first, since the reveals read what it kept.
 */
using UnityEngine;
using TMPro;

namespace BeastBreaker.Beasts {
// The name shows at once; the stats, the element and each modifier show '?' until revealed.
public class BeastStatsView : MonoBehaviour {
	public TMP_Text nameField;
	public TMP_Text statsField;
	public TMP_Text elementField;
	public TMP_Text[] modifierFields;

	BeastStats stats;
	string element;

	//--------------------------------------------------------------------------------------------------
	public void SetBeastStats(string displayName, BeastStats stats, string element) {
		this.stats = stats;
		this.element = element;

		nameField.text = displayName;
		statsField.text = "Level ? Strength ? Defense ? Aggro ?";
		elementField.text = "Element: ?";
		foreach(var field in modifierFields) {
			field.text = "Modifier: ?";
		}
	}

	//--------------------------------------------------------------------------------------------------
	public void RevealStats() {
		statsField.text = string.Format("Level {0} Strength {1} Defense {2} Aggro {3}",
			stats.level, stats.strength, stats.defense, stats.aggro);
	}

	//--------------------------------------------------------------------------------------------------
	public void RevealElement() {
		elementField.text = "Element: "+element;
	}

	//--------------------------------------------------------------------------------------------------
	public void RevealModifier(int index) {
		// index must fit both stats.modifiers and modifierFields. For example, a Weakness modifier
		// on Night prints "Weakness: Night". Fields past the modifiers' count keep their '?'.
		var modifier = stats.modifiers[index];
		modifierFields[index].text = modifier.type+": "+modifier.conditionType;
	}
}
}
