/*
 * Pairs a LockItem with its own copies of a shared upgrade list and forwards category-indexed
 * calls to those copies. Init clones each template Upgrade and initializes the clone with the
 * item's index, so each item's upgrades load and save their levels separately. GetResultIndexes
 * flattens the item index and every upgrade level into one list.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ShopItem
{
    public LockItem item;

    public List<Upgrade> itemUpgrades = new List<Upgrade>();



    public void Init(List<Upgrade> upgradeList)
    {
        // Copies are appended in template order, so every categoryIndex below is a position in the
        // upgradeList passed here.
        foreach (Upgrade upgrade in upgradeList.ToArray())
        {
            Upgrade newUpgrade = upgrade.Clone();
            newUpgrade.Init(item.itemIndex);
            itemUpgrades.Add(newUpgrade);
        }
    }

    #region Get Upgrade By Category:
    public UpgradeLvlUpType GetLvlUpTypeByIndex(int categoryIndex)
    {
        return itemUpgrades[categoryIndex].lvlUpType;
    }
    public UpgradeIcons GetUpgradeIconByIndex(int categoryIndex, int upgradeLvl)
    {
        return itemUpgrades[categoryIndex].upgradeIcons[upgradeLvl];
    }
    public Upgrade GetUpgradeByIndex(int categoryIndex)
    {
        return itemUpgrades[categoryIndex];
    }
    public UpgradeButtonStatus UpgradeLvlStatusByIndex(int categoryIndex, int upgradeLvl = -1)
    {
        return itemUpgrades[categoryIndex].UpgradeLvlStatus(upgradeLvl);
    }
    public void UpgradeByIndex(int categoryIndex)
    {
        itemUpgrades[categoryIndex].LvlUp();
    }
    public void DowngradeByIndex(int categoryIndex)
    {
        itemUpgrades[categoryIndex].LvlDown();
    }
    public void SetUpgradeLvlByIndex(int categoryIndex, int newLvl)
    {
        itemUpgrades[categoryIndex].SetLvl(newLvl);
    }
    public int GetUpgradeLvlPriceByIndex (int categoryIndex, int upgradeLvl)
    {
        return itemUpgrades[categoryIndex].GetCurrentPrice(upgradeLvl);
    }
    #endregion
    
    public List<int> GetResultIndexes()
    {
        List<int> resultIndexes = new List<int>(0);
        // For example, item 3 with two upgrades at levels 1 and 4 yields [3, 1, 4].
        resultIndexes.Add(item.itemIndex);
        foreach (Upgrade upgrade in itemUpgrades.ToArray())
        {
            resultIndexes.Add(upgrade.lvl);
        }
        return resultIndexes;
    }
}
