/*
 * Holds the upgrade definitions and the shop items as a static instance. Awake passes the shared
 * upgradeList to every ShopItem, so readers such as ShopUIController should use Instance in Start
 * or later.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopCore : MonoBehaviour
{

	public static ShopCore Instance = null;

	public List<Upgrade>  upgradeList = new List<Upgrade>();

	public List<ShopItem> shopItems = new List<ShopItem> ();

	void Awake()
	{
		Instance = this;

		InitUpgrades();
	}

	
	void Start ()
	{
		
	}

	void InitUpgrades()
	{
		foreach (ShopItem item in shopItems.ToArray())
		{
			item.Init(upgradeList);
		}
	}
	
	public List<int> GetResultIndexesByIndex(int index)
	{
		return shopItems[index].GetResultIndexes();
	}

	public ShopItem GetShopItemByIndex(int index)
	{
		return shopItems[index];
	}
	
}
