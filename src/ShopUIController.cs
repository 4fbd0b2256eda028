/*
 * Extends the selection row into an upgrade shop. Each selectable item has its own ShopItem at the
 * same index, and its categories of UpgradeButtons are bound to it. Start builds the UI once from
 * ShopCore's upgradeList. It either creates category and upgrade button prefabs or reuses buttons
 * already assigned in the inspector, then binds them to the current selection. Switching left or
 * right reads the selected item's LockItem, hides the category container while that item is
 * unavailable, and repaints every button. When a LockItem is unlocked, the shop is shown again.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopUIController : SelectScript
{

	private LockItem currentLockItem;
	public static ShopUIController Instance;

	private ShopCore shopCore;

	[Header ("Shop settings")]
	public bool useShopItemsGenerator = true;
	public GameObject categoryContainer;
	public GameObject categoryButtonPrefab;
	public GameObject upgradeButtonSimplePrefab;
	public GameObject upgradeButtonSelectablePrefab;
	public List<CategoryButton> categoryButtons = new List<CategoryButton>(0);
	public List<ListOfUpgradeButtonLists> upgradeButtons = new List<ListOfUpgradeButtonLists> ();

	void OnEnable ()
	{
		LockItem.OnLockItemUnlock += ShowShop;
	}

	void OnDisable()
	{
		LockItem.OnLockItemUnlock -= ShowShop;
	}

	public override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public override void Start()
	{
		base.Start();

		// ShopCore.Instance is set in ShopCore.Awake, so it is read here in Start rather than in
		// Awake.
		shopCore = ShopCore.Instance;

		BuildShopUI ();

		UpdateUpgradeButtons ();
	}

	void BuildShopUI()
	{
		int indexCategory = 0;
		foreach (Upgrade upgrade in shopCore.upgradeList.ToArray())
		{
			UIGrid containerSimpleUpgrade;
			if (useShopItemsGenerator)
			{
				GameObject newCAT = NGUITools.AddChild (categoryContainer, categoryButtonPrefab);
				containerSimpleUpgrade = newCAT.GetComponentInChildren<UIGrid> ();
				CategoryButton CATB = newCAT.GetComponent<CategoryButton> ();
				CATB.SetIcon (shopCore.upgradeList [indexCategory].categoryIcon);
				categoryButtons.Add (CATB);

				upgradeButtons.Add (new ListOfUpgradeButtonLists ());
			}
			else
			{
				// In manual mode categoryButtons must already hold one button per upgrade, in the
				// same order as upgradeList.
				containerSimpleUpgrade = categoryButtons [indexCategory].GetComponentInChildren<UIGrid> ();
				categoryButtons [indexCategory].SetIcon (shopCore.upgradeList [indexCategory].categoryIcon);
			}

			// Each level gets one button: a category with maxLvl 3 gets item indexes 0, 1 and 2.
			for (int indexItem = 0; indexItem < shopCore.upgradeList[indexCategory].maxLvl; indexItem++)
			{
				UpgradeButton UPB;
				if (useShopItemsGenerator)
				{
					GameObject prefab = upgradeButtonSimplePrefab;
					// CustomLvl categories use the selectable prefab; all other level-up types use
					// the simple one.
					if (shopCore.upgradeList[indexCategory].lvlUpType == UpgradeLvlUpType.CustomLvl)
					{
						prefab = upgradeButtonSelectablePrefab;
					}
					GameObject newUPB = NGUITools.AddChild (containerSimpleUpgrade.gameObject, prefab);
					UPB = newUPB.GetComponent<UpgradeButton> ();
				}
				else
				{
					UPB = upgradeButtons [indexCategory].upgradeButtons [indexItem];
				}
				// Buttons are bound to the ShopItem of the current selection, which is index 0 at
				// startup.
				UPB.InitLockItem (indexCategory, indexItem, shopCore.shopItems [levelIndex]);
				if (useShopItemsGenerator)
				{
					upgradeButtons [indexCategory].upgradeButtons.Add (UPB);
				}
			}
			// The grid is laid out again only after all of this category's buttons have been
			// added.
			containerSimpleUpgrade.Reposition ();

			indexCategory++;
		}
		categoryContainer.GetComponent<UIGrid> ().Reposition ();
	}

	void UpdateShopVisibility()
	{
		if (currentLockItem != null)
		{
			// A locked item hides the whole shop. An item without a LockItem always shows it.
			categoryContainer.SetActive(currentLockItem.available);
		}
		else
		{
			categoryContainer.SetActive(true);
		}
	}

	void ShowShop()
	{
		categoryContainer.SetActive (true);
		RepaintUpgradeButtons (true);
	}

	public override void SwitchLeft()
	{
		base.SwitchLeft();
		UpdateUpgradeButtons();
	}

	public override void SwitchRight()
	{
		base.SwitchRight();
		UpdateUpgradeButtons();
	}

	void SelectCurrentLockItem()
	{
		currentLockItem = items[levelIndex].GetComponent<LockItem>();
	}

	void UpdateUpgradeButtons()
	{
		SelectCurrentLockItem();

		UpdateShopVisibility();

		RepaintUpgradeButtons(true);
	}

	public void RepaintUpgradeButtons(bool closeSubmenu = false)
	{
		// While the container is hidden nothing is repainted. ShowShop turns the container on
		// first and then repaints.
		if (categoryContainer.activeSelf)
		{
			for (int indexCategory = 0; indexCategory < categoryButtons.Count; indexCategory++)
			{
				if (closeSubmenu)
				{
					categoryButtons[indexCategory].ResetSubmenu();
				}

				foreach (UpgradeButton item in upgradeButtons[indexCategory].upgradeButtons.ToArray())
				{
					// Rebinding recomputes status, icon and price from the current selection's
					// ShopItem. Each button keeps its own itemIndex.
					item.InitLockItem(indexCategory, item.itemIndex, shopCore.shopItems[levelIndex]);
				}
			}
		}
	}

}
