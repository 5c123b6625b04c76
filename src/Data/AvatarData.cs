/*
 * The player avatar's chosen companions and equipment loadout, each empty when new.
 */
using System.Collections.Generic;
using BeastBreaker.Data.Equipment;

namespace BeastBreaker.Data {
public class AvatarData {
	public List<CompanionData> selectedCompanions = new List<CompanionData>();
	public EquipmentLoadout equipment = new EquipmentLoadout();
}
}
