// Stand-in for the UI kit's inventory classes that EquipItems, EquipRandomItem and UIEquipmentSlot
// call, written from those callers.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InvBaseItem {
	public enum Slot { None, Weapon, Shield, Head, Body }
	public string name;
	public Slot slot;
	public int minItemLevel = 1, maxItemLevel = 1;
}

public class InvGameItem {
	public enum Quality { Broken, Cursed, Worn, Plain, Sturdy, Fine, Polished, Superior, Rare, Exquisite, Epic, Legendary }
	public InvBaseItem baseItem;
	public Quality quality;
	public int itemLevel;

	public InvGameItem(int id, InvBaseItem baseItem) { this.baseItem = baseItem; }
}

// An item's ID is its index in its database; the first database serves the lookups.
public class InvDatabase : MonoBehaviour {
	public static List<InvDatabase> list = new List<InvDatabase>();
	public List<InvBaseItem> items = new List<InvBaseItem>();

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }

	public static InvBaseItem FindByID(int id) {
		return list.Count > 0 && id >= 0 && id < list[0].items.Count ? list[0].items[id] : null;
	}
}

public class InvEquipment : MonoBehaviour {
	Dictionary<InvBaseItem.Slot, InvGameItem> items = new Dictionary<InvBaseItem.Slot, InvGameItem>();

	public InvGameItem Equip(InvGameItem item) { return Replace(item.baseItem.slot, item); }

	// Puts the item into the slot and returns what was there.
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item) {
		InvGameItem previous = GetItem(slot);
		items[slot] = item;
		Debug.Log(name + " " + slot + ": " + (item == null ? "empty" : item.baseItem.name + ", " + item.quality + ", level " + item.itemLevel));
		return previous;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot) {
		InvGameItem item;
		items.TryGetValue(slot, out item);
		return item;
	}
}

public static class NGUITools {
	// Both ends included.
	public static int RandomRange(int min, int max) { return Random.Range(min, max + 1); }
}

// The slot's click swaps the item held by the pointer with the slot's own.
public abstract class UIItemSlot : MonoBehaviour {
	static InvGameItem held;

	protected abstract InvGameItem observedItem { get; }
	protected abstract InvGameItem Replace(InvGameItem item);

	void OnClick() {
		held = Replace(held);
		Debug.Log(name + " holds " + (observedItem == null ? "nothing" : observedItem.baseItem.name));
	}
}
