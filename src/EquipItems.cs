/*
 * Runs once at start: each configured ID is looked up in the item database and wrapped in a new
 * game item with random quality and a level in the base item's range, then equipped. An equipment
 * component is added if missing. Unknown IDs only log a warning.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
    public int[] itemIDs;

    void Start ()
    {
        if (itemIDs != null && itemIDs.Length > 0)
        {
            var equip = GetComponent<InvEquipment>();

            if (equip == null)
            {
                equip = gameObject.AddComponent<InvEquipment>();
            }

            var maxRarity = 12;

            for(int i = 0, imax = itemIDs.Length; i < imax; ++i)
            {
                var id = itemIDs[i];
                var baseItem = InvDatabase.FindByID(id);

                if (baseItem != null)
                {
                    var item = new InvGameItem(id, baseItem);
                    // Integer Random.Range excludes its maximum, so quality is a value from 0 to
                    // 11.
                    item.quality = (InvGameItem.Quality)Random.Range(0, maxRarity);
                    item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
                    equip.Equip(item);
                }
                else
                {
                    Debug.LogWarning("Can't resolve the item ID of " + id);
                }
            }
        }

        // The component removes itself even when no IDs are set, so it never runs again.
        Destroy(this);
    }
}
