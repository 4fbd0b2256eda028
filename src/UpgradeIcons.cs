/*
 * Serializable pair of on and off sprites for one upgrade level.
 */
using UnityEngine;
using System;

[Serializable]
public class UpgradeIcons  {
    public Sprite iconOn;
    public Sprite iconOff;
}
