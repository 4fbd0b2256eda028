/*
 * Names the two kinds of lock an item can carry: Simple or Shop.
 */
using UnityEngine;

public enum TypeOfLock
{
    Simple, Shop
}
