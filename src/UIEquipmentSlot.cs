using UnityEngine;

/// <summary>
/// This script makes it possible to equip items into the equipment database.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;
	
	/// <summary>
	/// Item that's being observed.
	/// </summary>

  protected override InvGameItem observedItem
  {
    get
    {
      // With no equipment assigned, the slot shows no item.
      return (equipment != null) ? equipment.GetItem(slot) : null;
    }
  }

  /// <summary>
  /// Replace the item in the observed slot with the specified one.
  /// </summary>

  protected override InvGameItem Replace(InvGameItem item)
  {
    // With no equipment assigned, the item is handed back unchanged and the caller keeps it.
    return (equipment != null) ? equipment.Replace(slot, item) : item;
  }
}
