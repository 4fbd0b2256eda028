// Stand-in for NGUI's inventory example classes (outside code): databases of base items, game items with
// quality and level, equipment with one item a slot, and the item slot that swaps with the held item on a click.
using System.Collections.Generic;
using UnityEngine;

public class InvBaseItem
{
	public enum Slot { None, Weapon, Shield, Head, Body, Hands, Feet }

	public string name;
	public Slot slot;
	public int minItemLevel = 1, maxItemLevel = 50;
}

public class InvGameItem
{
	public enum Quality { Broken, Worn, Plain, Sturdy, Fine, Polished, Superior, Rare, Enchanted, Epic, Legendary, Mythic }

	public readonly int id;
	public readonly InvBaseItem baseItem;
	public Quality quality;
	public int itemLevel = 1;

	public InvGameItem(int id, InvBaseItem baseItem)
	{
		this.id = id;
		this.baseItem = baseItem;
	}
}

public class InvEquipment : MonoBehaviour
{
	readonly Dictionary<InvBaseItem.Slot, InvGameItem> slots = new Dictionary<InvBaseItem.Slot, InvGameItem>();

	public InvGameItem Equip(InvGameItem item) => Replace(item.baseItem.slot, item);

	/// <summary>Puts item in the slot (none empties it) and returns the item that was there; an item of another
	/// slot is not taken and is handed back.</summary>
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		if (item != null && item.baseItem.slot != slot) return item;
		InvGameItem previous = GetItem(slot);
		if (item == null) slots.Remove(slot);
		else slots[slot] = item;
		return previous;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot) => slots.TryGetValue(slot, out var item) ? item : null;
}

public class InvDatabase : MonoBehaviour
{
	public static List<InvDatabase> list = new List<InvDatabase>();
	public List<InvBaseItem> items = new List<InvBaseItem>();

	void OnEnable() => list.Add(this);
	void OnDisable() => list.Remove(this);

	/// <summary>The item at that position of the first database; null when there is none.</summary>
	public static InvBaseItem FindByID(int id) => list.Count > 0 && id >= 0 && id < list[0].items.Count ? list[0].items[id] : null;
}

public abstract class UIItemSlot : MonoBehaviour
{
	/// <summary>The item the player holds.</summary>
	public static InvGameItem heldItem;

	protected abstract InvGameItem observedItem { get; }
	protected abstract InvGameItem Replace(InvGameItem item);

	/// <summary>Swaps the slot's item with the held one.</summary>
	void OnClick()
	{
		if (heldItem != null || observedItem != null) heldItem = Replace(heldItem);
	}
}
