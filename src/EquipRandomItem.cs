using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Attach this script to a button to equip a random item.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick()
	{
		if (equipment == null) return;

		// Draws only from the first database, and the list index is passed as the item ID.
		List<InvBaseItem> items = InvDatabase.list[0].items;
		// If the database is empty, nothing is equipped.
		if (items.Count == 0) return;
		// The maximum is exclusive, so quality ranges from 0 to 11.
		int maxQuality = 12;

		int index = Random.Range(0, items.Count);
		InvBaseItem baseItem = items[index];

		// Create the item
		InvGameItem item = new InvGameItem(index, baseItem);

		// Randomize its quality
		item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);

		// Randomize its level
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);

		// Equip the item
		equipment.Equip(item);
	}
}
