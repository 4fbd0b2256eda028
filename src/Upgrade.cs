/*
 * One purchasable upgrade track with a saved level and a quadratic price. Init builds a
 * PlayerPrefs key from the shop item index and name, loads the saved level (minLvl by default) and
 * computes the price. LvlUp, LvlDown and SetLvl clamp the level to minLvl..maxLvl, save it and
 * recompute the price. UpgradeLvlStatus compares a level slot with the current level.
 */
using UnityEngine;
using System;

[Serializable]
public class Upgrade
{
    public UpgradeLvlUpType lvlUpType;
    public Sprite categoryIcon;

    [Header("NAME MUST BE UNIQUE!!!")]
    public string name = "Upgrade";
    [Header("Upgrade Level Settings")]
    public int lvl = 0;
    [Range(0, 99)]
    public int minLvl;
    [Range(1, 100)]
    public int maxLvl = 5;
    [Header("Price Settings")]
    public int basicUpgradePrice = 200;
    [Tooltip("currentUpgradePrice = basicUpgradePrice + (lvl + 1)*(lvl + 1)*basicUpgradePrice")]
    public int currentUpgradePrice;

    public UpgradeIcons[] upgradeIcons;
    public int shopItemIndex = 0;

    public string prefKey = "test";

    public void Init(int shopItemIndex)
    {
        this.shopItemIndex = shopItemIndex;

        // Item 2 with name "Speed" gives "ShopItem2_Speed_LVL". Two upgrades with the same name on
        // one item would share a saved level.
        prefKey = "ShopItem" + shopItemIndex + "_" + name + "_LVL";
        if (minLvl > maxLvl)
        {
            // For example, minLvl 7 with maxLvl 5 becomes maxLvl 8.
            maxLvl = minLvl + 1;
        }
        LoadLvl();
        UpdateCurrentPrice();
        if (upgradeIcons.Length < maxLvl)
        {
            Debug.LogError("UpgradeIcons array length must be equal to maxLvl value.\n" + "Upgrade " + name + " in ShopCore script");
        }
    }

    void UpdateCurrentPrice()
    {
        // With basicUpgradePrice 200: level 0 costs 200 + 1·200 = 400, and level 2 costs 200 +
        // 9·200 = 2000.
        currentUpgradePrice = basicUpgradePrice + ((lvl + 1) * (lvl + 1) * basicUpgradePrice);
    }

    public int GetCurrentPrice(int index = -1)
    {
        if (index != -1)
        {
            // Prices any given level with the same formula, without changing the stored price.
            return basicUpgradePrice + ((index + 1) * (index + 1) * basicUpgradePrice);
        }
        else
        {
            return currentUpgradePrice;
        }
    }

    public void SetLvl(int newLvl)
    {
        lvl = newLvl;
        lvl = Mathf.Clamp(lvl, minLvl, maxLvl);

        SaveLvl();

        UpdateCurrentPrice();
    }
    public void LvlUp()
    {
        lvl++;
        lvl = Mathf.Clamp(lvl, minLvl, maxLvl);

        SaveLvl();

        UpdateCurrentPrice();
    }
    public void LvlDown()
    {
        lvl--;
        lvl = Mathf.Clamp(lvl, minLvl, maxLvl);

        SaveLvl();

        UpdateCurrentPrice();
    }

    void SaveLvl()
    {
        PlayerPrefs.SetInt(prefKey, lvl);
        PlayerPrefs.Save();
    }
    void LoadLvl()
    {
        lvl = PlayerPrefs.GetInt(prefKey, minLvl);
    }

    public UpgradeButtonStatus UpgradeLvlStatus(int value = -1)
    {
        if (value != -1)
        {
            // With lvl 2, slots 0 and 1 are Bought, slot 2 is AvailableForBuy and slot 3 and up
            // are Locked. The default -1 yields Locked.
            if (value < lvl)
            {
                return UpgradeButtonStatus.Bought;
            }
            else if (value == lvl)
            {
                return UpgradeButtonStatus.AvailableForBuy;
            }
            else if (value > lvl)
            {
                return UpgradeButtonStatus.Locked;
            }
        }

        return UpgradeButtonStatus.Locked;
    }

    public Upgrade Clone()
    {
        Upgrade newUpgrade = new Upgrade();
        newUpgrade.name = name;
        newUpgrade.lvl = lvl;
        newUpgrade.minLvl = minLvl;
        newUpgrade.maxLvl = maxLvl;
        newUpgrade.basicUpgradePrice = basicUpgradePrice;
        // The icon array is shared by reference with the template. shopItemIndex and prefKey are
        // left for Init to set.
        newUpgrade.upgradeIcons = upgradeIcons;
        newUpgrade.lvlUpType = lvlUpType;
        return newUpgrade;
    }
}
