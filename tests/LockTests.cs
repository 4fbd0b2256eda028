using System.Linq;
using UnityEngine;
using Xunit;

public class LockTests : World
{
	/// <summary>
	/// Returns the name of the clip most recently played as a one-shot on the controller.
	/// </summary>
	static string LastSound(RewardedVideoController rvc) => rvc.GetComponent<AudioSource>().playedOneShots.Last().name;

	[Fact]
	public void ControllerNumbersItemsAndUnlocksThemByVideoOrCoins()
	{
		Scenes.Shop();
		PlayerPrefs.SetInt("shopcurrency", 5000);
		var holder = Scenes.Obj("Holder", null, false);
		var simple = Scenes.Lock(Scenes.Obj("Simple", null, false), TypeOfLock.Simple);
		var shopItem = Scenes.Lock(Scenes.Obj("ShopItem", null, false), TypeOfLock.Shop);
		shopItem.useGlobalLock = false;
		shopItem.localLockUI = Scenes.Obj("LocalLock", shopItem.transform, false);
		var second = Scenes.Lock(Scenes.Obj("Second", null, false), TypeOfLock.Simple, false);
		var rvc = Scenes.Controller(holder.transform, new[] { simple, shopItem }, new[] { second });
		rvc.autogenerateShopPrices = true;
		holder.SetActive(true);
		Assert.Equal((2, 3, 12), (simple.itemIndex, shopItem.itemIndex, second.itemIndex));
		Assert.Equal(3000, shopItem.price);
		Assert.Equal("5000", rvc.currencyLabel.text);

		simple.gameObject.SetActive(true);
		Assert.True(rvc.simpleLockUI.activeSelf);
		rvc.ShowSimpleLockDialog();
		// A skipped video leaves the item locked. A completed one unlocks it and saves lockitem_2
		// as 1.
		Activity.videoSkipped = true;
		rvc.SimpleLockDialogYes();
		Assert.False(simple.available);
		Activity.videoSkipped = false;
		rvc.SimpleLockDialogYes();
		Assert.True(simple.available);
		Assert.Equal(1, PlayerPrefs.GetInt("lockitem_2"));
		Assert.False(rvc.simpleLockUI.activeSelf || rvc.simpleLockDialogUI.activeSelf);

		simple.gameObject.SetActive(false);
		shopItem.gameObject.SetActive(true);
		Assert.True(shopItem.localLockUI.activeSelf);
		shopItem.ShowLockDialog();
		Assert.Equal("3000", rvc.currentLockItemPriceLabel.text);
		// Buying at 3000 from 5000 coins leaves 2000.
		rvc.ShopLockDialogYes();
		Assert.True(shopItem.available);
		Assert.False(shopItem.localLockUI.activeSelf || rvc.shopLockDialogUI.activeSelf);
		Assert.Equal(2000, rvc.currency);
		Assert.Equal(2500, rvc.videoRewardAmount);
		Assert.Equal("success", LastSound(rvc));
	}

	[Fact]
	public void TooFewCoinsLeavesTheItemLockedWithAToastAndTheDenySound()
	{
		Scenes.Shop();
		var item = Scenes.Lock(Scenes.Obj("Item", null, false), TypeOfLock.Shop);
		var rvc = Scenes.Controller(null, new[] { item });
		item.gameObject.SetActive(true);
		// No coins were set, so even a price of 10 fails. The only Activity call is the toast.
		item.price = 10;
		rvc.ShopLockDialogYes();
		Assert.False(item.available);
		Assert.StartsWith("showToast ", Activity.calls.Single());
		Assert.Equal("deny", LastSound(rvc));
	}

	[Fact]
	public void SavedCurrencyFollowsTheDebugAndCustomCurrencyRules()
	{
		// Three controllers run in turn. Custom currency saves 700. Debug with custom currency
		// shows the saved 700. Debug alone over a saved 0 writes 100000.
		var holder = Scenes.Obj("Holder", null, false);
		var custom = Scenes.Controller(holder.transform);
		custom.useCustomCurrency = true;
		custom.currency = 700;
		holder.SetActive(true);
		Assert.Equal(700, PlayerPrefs.GetInt("shopcurrency"));
		holder = Scenes.Obj("Holder", null, false);
		var debug = Scenes.Controller(holder.transform);
		debug.debug = debug.useCustomCurrency = true;
		holder.SetActive(true);
		Assert.Equal("700", debug.currencyLabel.text);
		PlayerPrefs.SetInt("shopcurrency", 0);
		holder = Scenes.Obj("Holder", null, false);
		Scenes.Controller(holder.transform).debug = true;
		holder.SetActive(true);
		Assert.Equal(100000, PlayerPrefs.GetInt("shopcurrency"));
	}

	[Fact]
	public void ChannelMessagesSaveUnlockFlagsAndAddCoins()
	{
		var level = Scenes.Lock(Scenes.Obj("Level", null, false), TypeOfLock.Shop);
		level.useGlobalLock = false;
		level.localLockUI = Scenes.Obj("LocalLock", level.transform, false);
		var rvc = Scenes.Controller(null, new[] { Scenes.Lock(Scenes.Obj("First", null, false), TypeOfLock.Simple) }, new[] { level });
		Assert.False(rvc.isCJOK() || rvc.isPFOK());
		// jscj sets only the CJ flag. jsall also sets PF.
		rvc.jscj("");
		Assert.True(rvc.isCJOK());
		Assert.False(rvc.isPFOK());
		rvc.jsall("");
		Assert.True(rvc.isPFOK());
		// Clearing the saved flags makes the level start locked, so its local lock shows on
		// activation.
		PlayerPrefs.DeleteAll();
		level.gameObject.SetActive(true);
		Assert.True(level.localLockUI.activeSelf);
		// The item reacts to jscj itself: as the first item of the second list (index 12) it
		// unlocks and hides its local lock.
		level.gameObject.SendMessage("jscj", "");
		Assert.Equal(12, level.itemIndex);
		Assert.True(level.available);
		Assert.False(level.localLockUI.activeSelf);
		level.gameObject.SendMessage("jspf", "");
		Assert.True(rvc.isPFOK());
		Assert.Equal(1, PlayerPrefs.GetInt("lockitem_4"));
		// Each code adds its own amount, 2000, 4000, 8500, 8000 and 50000, which totals 72500.
		foreach (string msg in new[] { "0", "1", "2", "90", "91" })
		{
			rvc.gameObject.SendMessage("javaToU3d_back", msg);
		}
		Assert.Equal(2000 + 4000 + 8500 + 8000 + 50000, rvc.currency);
	}

	/// <summary>
	/// The object is active, so the item wakes inside AddComponent, before typeOfReward and
	/// timerLabel are set.
	/// </summary>
	static TimeBasedItem Reward(TypeOfReward type)
	{
		var item = Scenes.Obj(type.ToString()).AddComponent<TimeBasedItem>();
		item.typeOfReward = type;
		item.timerLabel = Scenes.Label("Timer", item.transform);
		return item;
	}

	[Fact]
	public void TimeBasedItemsRewardThroughTheirDialogsThenWait()
	{
		Scenes.Shop();
		var rvc = Scenes.Controller(null);
		var free = Reward(TypeOfReward.Free);
		var video = Reward(TypeOfReward.Video);
		free.gameObject.SendMessage("OnClick");
		Assert.True(rvc.rewardDialogUIFree.activeSelf);
		Assert.Equal("+500", rvc.rewardAmountLabelFree.text);
		rvc.RewardDialogYes();
		Assert.Equal(500, rvc.currency);
		Assert.False(rvc.rewardDialogUIFree.activeSelf);
		// One 60-second frame leaves the label at 59m:00s, so the wait after a free reward is one
		// hour.
		Engine.Frame(60f);
		Assert.Equal("59m:00s", free.timerLabel.text);
		// A click while waiting opens no dialog.
		free.gameObject.SendMessage("OnClick");
		Assert.False(rvc.rewardDialogUIFree.activeSelf);

		video.gameObject.SendMessage("OnClick");
		Assert.True(rvc.rewardDialogUI.activeSelf);
		rvc.RewardDialogYes();
		// The video reward goes through a single u3dToJava_msg call and adds 2500 coins.
		Assert.Equal("u3dToJava_msg 151", Activity.calls.Single());
		Assert.Equal(2500, rvc.currency);
		Assert.False(rvc.rewardDialogUI.activeSelf);
		Assert.Equal("success", LastSound(rvc));
	}

	[Fact]
	public void SecondsToTimeShowsMinutesUnderAnHourAndHoursOver()
	{
		// 65.5 seconds gives 1m:05s with the fraction dropped. 7500 seconds is 2 hours and 300
		// seconds, so hours show and it reads 2h:05m.
		Assert.Equal("1m:05s", RewardedVideoController.SecondsToTime(65.5f));
		Assert.Equal("2h:05m", RewardedVideoController.SecondsToTime(7500f));
	}
}
