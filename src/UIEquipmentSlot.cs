using UnityEngine;

/// <summary>
/// Very basic equipment slot that can both accept and share items.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
    public InvEquipment equipment;
    public InvBaseItem.Slot slot;

    protected override InvGameItem observedItem
    {
        get { return (equipment != null) ? equipment.GetItem(slot) : null; }
    }

    protected override InvGameItem Replace (InvGameItem item)
    {
        // With no equipment the slot takes nothing and hands the same item back.
        return (equipment != null) ? equipment.Replace(slot, item) : item;
    }
}
