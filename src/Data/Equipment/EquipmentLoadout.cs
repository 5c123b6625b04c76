/*
 * Holds equipped items in the order they were equipped. Equip appends without checks, so an item
 * can be listed twice.
 */
using System.Collections.Generic;

namespace BeastBreaker.Data.Equipment {
public class EquipmentLoadout {
	public List<Equipment> equipped { get; private set; } = new List<Equipment>();

	//--------------------------------------------------------------------------------------------------
	public void Equip(Equipment equipment) {
		equipped.Add(equipment);
	}
}
}
