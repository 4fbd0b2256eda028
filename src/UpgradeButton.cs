/*
 * Represents one level of one upgrade category as a LockItem. Its state is rebuilt from its
 * ShopItem and PlayerPrefs every time InitLockItem runs. Pressing a Simple upgrade opens a buy
 * dialog. CustomLvl upgrades are selected directly, and any bought level can be picked as the
 * active one. Buying spends currency through RewardedVideoController and stores a flag for that
 * level. It then asks ShopUIController to rebind every button, so the neighbouring levels update
 * too. Each press is also broadcast with its category and item indexes.
 */
using UnityEngine;

public class UpgradeButton : LockItem
{
	public delegate void UpgradeButtonPress(int categoryIndex, int itemIndex);
	public static event UpgradeButtonPress OnUpgradeButtonPress;

	public bool hidePriceOnUnavailable = false;

	public ShopItem shopItem;

	public UpgradeButtonStatus buttonStatus;

	public UILabel priceLabel;

	public UI2DSprite upgradeIcon;

	public GameObject currentUI;

	public int itemCategoryIndex;

	public UpgradeLvlUpType lvlUpType;

	private string prefKey;

	void OnEnable ()
	{
	}

	void OnDisable()
	{
	}

	void Awake()
	{
	}

	public void InitLockItem(int categoryIndex, int newIndex, ShopItem newShopItem)
	{
		RVC = RewardedVideoController.Instance;

		itemIndex = newIndex;
		itemCategoryIndex = categoryIndex;
		shopItem = newShopItem;

		lvlUpType = shopItem.GetLvlUpTypeByIndex(itemCategoryIndex);

		buttonStatus = shopItem.UpgradeLvlStatusByIndex(itemCategoryIndex, itemIndex);

		// The key combines the upgrade's prefKey with the level: prefKey "speed" and item 2 give
		// "speed_2_Bought". A stored 1 means the level is bought.
		prefKey = shopItem.itemUpgrades[itemCategoryIndex].prefKey + "_" + itemIndex + "_Bought";
		available = PlayerPrefs.GetInt(prefKey, 0) == 1;

		// For CustomLvl the stored flag overrides the ShopItem's status: unbought levels become
		// buyable and bought ones become Bought. The first level is unlocked for free, which
		// writes its flag, so the rebind that Unlock starts then sees it as bought.
		if (lvlUpType == UpgradeLvlUpType.CustomLvl && available == false)
		{
			buttonStatus = UpgradeButtonStatus.AvailableForBuy;
			if (itemIndex == 0)
			{
				Unlock();
			}
		}
		else
		if (lvlUpType == UpgradeLvlUpType.CustomLvl && available == true)
		{
			buttonStatus = UpgradeButtonStatus.Bought;
		}

		UpdateButtonStatus();
		UpdateIcon();

		SetItemPrice(shopItem.GetUpgradeByIndex(itemCategoryIndex).GetCurrentPrice(itemIndex));

	}

	void UpdateButtonStatus()
	{
		// Simple levels show the lock overlay only when Locked, while CustomLvl shows it on levels
		// that are still for sale. The Bought check below overrides both cases.
		if (lvlUpType == UpgradeLvlUpType.Simple)
		{
			if (buttonStatus == UpgradeButtonStatus.Available || buttonStatus == UpgradeButtonStatus.AvailableForBuy)
			{
				localLockUI.SetActive(false);
				currentUI.SetActive (false);
			}
			else
			if (buttonStatus == UpgradeButtonStatus.Locked)
			{
				localLockUI.SetActive(true);
				currentUI.SetActive (false);
			}
		}
		else
		if (lvlUpType == UpgradeLvlUpType.CustomLvl)
		{
			if (buttonStatus == UpgradeButtonStatus.AvailableForBuy)
			{
				localLockUI.SetActive(true);
				currentUI.SetActive (false);
			}
			else
			if (buttonStatus == UpgradeButtonStatus.Locked)
			{
				localLockUI.SetActive(false);
				currentUI.SetActive (false);
			}
		}

		if (buttonStatus == UpgradeButtonStatus.Bought)
		{
			localLockUI.SetActive (false);
			currentUI.SetActive(true);
		}
	}

	void UpdateIcon()
	{
		UpgradeIcons newIcon = shopItem.GetUpgradeIconByIndex(itemCategoryIndex, itemIndex);
		// Open levels use iconOn, and bought or locked ones use iconOff. If a sprite is missing,
		// the current one is kept.
		if (buttonStatus == UpgradeButtonStatus.Available || buttonStatus == UpgradeButtonStatus.AvailableForBuy)
		{
			if (newIcon.iconOn != null)
			{
				upgradeIcon.sprite2D = newIcon.iconOn;
			}
		}
		else
		if (buttonStatus == UpgradeButtonStatus.Bought || buttonStatus == UpgradeButtonStatus.Locked)
		{
			if (newIcon.iconOff != null)
			{
				upgradeIcon.sprite2D = newIcon.iconOff;
			}
		}
	}

	public void SetItemPrice(int newPrice)
	{
		price = newPrice;
		priceLabel.text = price.ToString();

		// Bought levels hide their price; the others show it.
		priceLabel.gameObject.SetActive(buttonStatus != UpgradeButtonStatus.Bought);
	}

	public void Unlock()
	{
		PlayerPrefs.SetInt(prefKey, 1);

		// Simple upgrades go up one level, while CustomLvl sets the level to exactly this button's
		// level.
		if (lvlUpType == UpgradeLvlUpType.Simple)
		{
			shopItem.UpgradeByIndex(itemCategoryIndex);
		}
		else
		if (lvlUpType == UpgradeLvlUpType.CustomLvl)
		{
			shopItem.SetUpgradeLvlByIndex(itemCategoryIndex, itemIndex);
		}

		UpdateLockUI();
	}

	public void SelectItem()
	{
		// Only bought levels can be chosen; pressing an unbought level just refreshes the UI.
		if (available)
		{
			shopItem.SetUpgradeLvlByIndex(itemCategoryIndex, itemIndex);
		}

		UpdateLockUI();
	}

	public void DeselectItem()
	{
	}

	void UpdateLockUI()
	{
		// The repaint rebinds all buttons, including this one, so its status is current before the
		// local refresh.
		ShopUIController.Instance.RepaintUpgradeButtons(false);

		UpdateButtonStatus();
		UpdateIcon();
	}

	public override void Buy()
	{
		// Nothing happens if the balance is too low. price is the value last passed to
		// SetItemPrice.
		if (RVC.CanBuy(price))
		{
			RVC.AddCurrency(-price);
			Unlock();
		}
	}

	void OnPress (bool isPressed)
	{
		if (isPressed)
		{
			if (lvlUpType == UpgradeLvlUpType.Simple)
			{
				ShowUpgradeBuyDialog();
			}
			else
			if (lvlUpType == UpgradeLvlUpType.CustomLvl)
			{
				SelectItem();
			}

			// The event is raised after the press is handled, for both upgrade types.
			if (OnUpgradeButtonPress != null) OnUpgradeButtonPress(itemCategoryIndex, itemIndex);
		}
	}

	public void ShowUpgradeBuyDialog()
	{
		RVC.ClearLockItem();
		ShowLockDialog();
	}
}
