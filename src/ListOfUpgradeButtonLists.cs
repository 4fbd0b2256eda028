/*
 * Serializable wrapper that holds a single list of UpgradeButton entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class ListOfUpgradeButtonLists
{
    public List<UpgradeButton> upgradeButtons = new List<UpgradeButton>();
}
