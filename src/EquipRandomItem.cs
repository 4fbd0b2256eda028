/*
 * On click, picks a random entry from the first database list, gives it random quality and level,
 * and equips it.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
    public InvEquipment equipment;

    void OnClick ()
    {
        if (equipment == null) return;
        var list = InvDatabase.list[0].items;
        // Leaving on an empty list keeps Random.Range from returning 0 as an out-of-range index.
        if (list.Count == 0) return;

        var maxRarity = 12;
        var index = Random.Range(0, list.Count);
        var baseItem = list[index];
        var item = new InvGameItem(index, baseItem);
        item.quality = (InvGameItem.Quality)Random.Range(0, maxRarity);
        item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
        equipment.Equip(item);
    }
}
