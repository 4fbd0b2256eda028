/*
 * Names the four states an upgrade button's status can take.
 */
using UnityEngine;

public enum UpgradeButtonStatus
{
    Available, AvailableForBuy, Bought, Locked
}
