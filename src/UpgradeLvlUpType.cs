/*
 * Names the two ways an upgrade can level up: Simple or CustomLvl.
 */
using UnityEngine;

public enum UpgradeLvlUpType
{
    Simple, CustomLvl
}
