/*
 * Tests the upgrade shop. UpgradeShop builds a scene where ShopCore holds two shop items, each
 * with a Simple Speed and a CustomLvl Color upgrade, and ShopUIController clones a category button
 * per upgrade and an upgrade button per level from the prefabs. Buying goes through the
 * controller's lock dialog: a press opens it, and ShopLockDialogYes spends currency and raises the
 * level saved under a per-item key. The rvc field keeps that controller so each test can answer
 * the dialog.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class UpgradeTests : World
{
	RewardedVideoController rvc;

	/// <summary>
	/// Each upgrade has three levels, a base price of 100 and one on/off icon pair per level.
	/// </summary>
	static Upgrade Upgrade(string name, UpgradeLvlUpType type) => new Upgrade
	{
		name = name, lvlUpType = type, maxLvl = 3, basicUpgradePrice = 100,
		upgradeIcons = Enumerable.Range(0, 3).Select(i => new UpgradeIcons { iconOn = new Sprite(), iconOff = new Sprite() }).ToArray()
	};

	static GameObject ButtonPrefab(Transform prefabs)
	{
		var go = Scenes.Obj("Level", prefabs);
		var button = go.AddComponent<UpgradeButton>();
		button.typeLock = TypeOfLock.Shop;
		button.priceLabel = Scenes.Label("Price", go.transform);
		button.upgradeIcon = go.AddComponent<UI2DSprite>();
		button.currentUI = Scenes.Obj("Current", go.transform);
		button.localLockUI = Scenes.Obj("Lock", go.transform);
		return go;
	}

	/// <summary>Two shop items (the first unlocked) with a Simple and a CustomLvl upgrade of three levels, built from prefabs.</summary>
	ShopUIController UpgradeShop(int coins)
	{
		// Setting lockitem_0 to 1 makes shop item 0 start unlocked, while item 1 stays locked.
		PlayerPrefs.SetInt("shopcurrency", coins);
		PlayerPrefs.SetInt("lockitem_0", 1);
		Scenes.Shop();
		rvc = Scenes.Controller(null);
		var root = Scenes.Obj("Scene", null, false).transform;
		var prefabs = Scenes.Obj("Prefabs", root, false).transform;
		var category = Scenes.Obj("Category", prefabs);
		var categoryButton = category.AddComponent<CategoryButton>();
		category.AddComponent<UI2DSprite>();
		categoryButton.subitems = Scenes.Obj("Sub", category.transform);
		categoryButton.subitems.AddComponent<UIGrid>();
		categoryButton.tween = category.AddComponent<TweenPosition>();
		// The 0.5 s duration is the wait before a previously open category closes.
		categoryButton.tween.duration = 0.5f;

		var items = Enumerable.Range(0, 2).Select(i => Scenes.Lock(Scenes.Obj("Item" + i, root, false), TypeOfLock.Shop)).ToArray();
		// Item 1 gets its own index, so its levels save under ShopItem1 keys.
		items[1].itemIndex = 1;
		var core = Scenes.Obj("ShopCore", root).AddComponent<ShopCore>();
		core.upgradeList = new List<Upgrade> { Upgrade("Speed", UpgradeLvlUpType.Simple), Upgrade("Color", UpgradeLvlUpType.CustomLvl) };
		core.shopItems = items.Select(i => new ShopItem { item = i }).ToList();
		var ui = Scenes.Obj("ShopUI", root).AddComponent<ShopUIController>();
		ui.items = items.Select(i => i.gameObject).ToArray();
		ui.selectContainer = Scenes.Obj("Select", root);
		ui.gameContainer = Scenes.Obj("Game", root);
		ui.categoryContainer = Scenes.Obj("Categories", root);
		ui.categoryContainer.AddComponent<UIGrid>();
		ui.categoryButtonPrefab = category;
		ui.upgradeButtonSimplePrefab = ButtonPrefab(prefabs);
		ui.upgradeButtonSelectablePrefab = ButtonPrefab(prefabs);
		root.gameObject.SetActive(true);
		// Two frames let the controller build its buttons, and pressing the first category then
		// opens it.
		Engine.Frame(0.01f, 2);
		Press(ui.categoryButtons[0]);
		return ui;
	}

	/// <summary>
	/// Buttons respond to OnPress with true, the pressed-down state.
	/// </summary>
	static void Press(Component c) => c.gameObject.SendMessage("OnPress", true);
	static Upgrade Of(int item, int upgrade) => ShopCore.Instance.shopItems[item].itemUpgrades[upgrade];

	[Fact]
	public void UpgradeShopBuildsItsButtonsAndBuysAndPicksLevels()
	{
		var ui = UpgradeShop(1000);
		Scenes.Obj("Listener").AddComponent<Example_UpgradeButtonOnPress>();
		Assert.Equal(2, ui.categoryButtons.Count);
		var speed = ui.upgradeButtons[0].upgradeButtons;
		var color = ui.upgradeButtons[1].upgradeButtons;
		Assert.Equal(3, speed.Count);
		Assert.Equal("ShopItem0_Speed_LVL", Of(0, 0).prefKey);
		// Level buttons sit 200 apart, so level 1 is at x 200, and the shown prices are 200, 500
		// and 1000.
		Assert.Equal(200f, speed[1].transform.localPosition.x);
		Assert.Equal(new[] { "200", "500", "1000" }, speed.Select(b => b.priceLabel.text));
		// Color's level 0 button counts as bought from the start.
		Assert.Equal(UpgradeButtonStatus.Bought, color[0].buttonStatus);

		Press(speed[0]);
		Assert.Contains("categoryIndex: 0 | itemIndex: 0", log);
		Assert.True(rvc.shopLockDialogUI.activeSelf);
		rvc.ShopLockDialogYes();
		Assert.Equal(1, PlayerPrefs.GetInt("ShopItem0_Speed_LVL"));
		// Buying level 1 costs 200 (1000 to 800) and saves key 1. Level 0 turns bought and hides
		// its price, and level 1 becomes buyable and unlocked.
		Assert.Equal(800, rvc.currency);
		Assert.Equal(UpgradeButtonStatus.Bought, speed[0].buttonStatus);
		Assert.False(speed[0].priceLabel.gameObject.activeSelf);
		Assert.Equal(UpgradeButtonStatus.AvailableForBuy, speed[1].buttonStatus);
		Assert.False(speed[1].localLockUI.activeSelf);

		Press(ui.categoryButtons[1]);
		// A press on unbought Color level 1 changes nothing. ShowUpgradeBuyDialog buys it for 500
		// (800 to 300), and pressing level 0 then selects lvl 0 while level 1 stays bought.
		Press(color[1]);
		Assert.Equal(0, Of(0, 1).lvl);
		color[1].ShowUpgradeBuyDialog();
		rvc.ShopLockDialogYes();
		Assert.Equal((1, 300), (Of(0, 1).lvl, rvc.currency));
		Press(color[0]);
		Assert.Equal(0, Of(0, 1).lvl);
		Assert.Equal(UpgradeButtonStatus.Bought, color[1].buttonStatus);

		// Switching to locked item 1 hides the categories. Unlocking it shows them with prices
		// again, and switching back restores item 0's bought state.
		ui.SwitchRight();
		Assert.False(ui.categoryContainer.activeSelf);
		ui.items[1].GetComponent<LockItem>().Unlock();
		Assert.True(ui.categoryContainer.activeSelf);
		Assert.True(speed[0].priceLabel.gameObject.activeSelf);
		ui.SwitchLeft();
		Assert.Equal(UpgradeButtonStatus.Bought, speed[0].buttonStatus);
	}

	[Fact]
	public void TooFewCoinsLeavesTheLevel()
	{
		var ui = UpgradeShop(100);
		// 100 coins can't pay the 200 price, so the level stays 0, currency stays 100 and deny
		// plays.
		Press(ui.upgradeButtons[0].upgradeButtons[0]);
		rvc.ShopLockDialogYes();
		Assert.Equal(0, Of(0, 0).lvl);
		Assert.Equal(100, rvc.currency);
		Assert.Equal("deny", rvc.GetComponent<AudioSource>().playedOneShots.Last().name);
	}

	[Fact]
	public void LevelsStopAtMaxLvlAndStayWithTheirShopItem()
	{
		var ui = UpgradeShop(100000);
		var speed = ui.upgradeButtons[0].upgradeButtons;
		// A fourth purchase, pressing level 2 again, leaves the level at maxLvl 3.
		for (int i = 0; i < 4; i++)
		{
			Press(speed[System.Math.Min(i, 2)]);
			rvc.ShopLockDialogYes();
		}
		Assert.Equal(3, Of(0, 0).lvl);
		// Item 1's Speed is tracked separately: buying its first level leaves item 0 at 3 and
		// saves ShopItem1_Speed_LVL as 1.
		PlayerPrefs.SetInt("lockitem_1", 1);
		ui.SwitchRight();
		Press(ui.categoryButtons[0]);
		Press(speed[0]);
		rvc.ShopLockDialogYes();
		Assert.Equal((3, 1), (Of(0, 0).lvl, Of(1, 0).lvl));
		Assert.Equal(1, PlayerPrefs.GetInt("ShopItem1_Speed_LVL"));
	}

	[Fact]
	public void OpeningOneCategoryClosesTheOtherWhenItsTweenEnds()
	{
		var ui = UpgradeShop(0);
		// Pressing the second category opens it and logs the close at once, but the first's
		// subitems hide only after its tween's duration.
		Scenes.Obj("Listener").AddComponent<Example_CategoryButtonSubmenuClose>();
		var (first, second) = (ui.categoryButtons[0], ui.categoryButtons[1]);
		Assert.True(first.active && first.subitems.activeSelf);
		Assert.NotSame(first.tween, second.tween);
		Press(second);
		Assert.True(second.active);
		Assert.Contains("Category Submenu Close!", log);
		Assert.True(first.subitems.activeSelf);
		Engine.Frame(first.tween.duration);
		Assert.False(first.active || first.subitems.activeSelf);
		Assert.True(second.subitems.activeSelf);
	}
}
