/*
 * Covers MyShop and its panels, found by path under the shop's parent, and its link to the
 * platform Activity. Purchases go out as payForItem calls, and Activity.answerPaid decides whether
 * they succeed. Coins reads the saved shopcurrency preference, which is where every grant is
 * checked.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : World
{
	static int Coins => PlayerPrefs.GetInt("shopcurrency", 0);

	[Fact]
	public void ShopSellsCoinsAndPacksThroughTheChannelAndBlocksNgui()
	{
		var shop = Scenes.Shop();
		// Whatever a second Scenes.Shop call returns tests false, and MyShop.Ins still points at
		// the first shop.
		Assert.False(Scenes.Shop());
		Assert.Same(shop, MyShop.Ins);
		var rvc = Scenes.Controller(null);
		UIRoot.layer = Scenes.Obj("Layer", null, false);
		int heard = 0;
		// buyAction receives the bought item's id. Item2 adds 4000 coins and updates the coin
		// label to match.
		shop.buyAction = id => heard = id;
		Activity.answerPaid = true;

		shop.enterShop("0");
		// enterShop shows UIRoot.layer, and the close button hides it along with the shop.
		Assert.True(UIRoot.layer.activeSelf);
		Click(shop, "Shop/Item2/Buy");
		Assert.Equal(2, heard);
		Assert.Equal(4000, Coins);
		Assert.Equal("4000", At(shop, "Shop/Coin/Text").GetComponent<UnityEngine.UI.Text>().text);
		Click(shop, "Shop/Button");
		Assert.False(shop.gameObject.activeSelf || UIRoot.layer.activeSelf);

		// showGift(4) shows Gift1 over Black. Buying it adds 8000 (4000 to 12000), sets buyNew and
		// closes it. Gift2 and Gift3 then turn on isPFOK and isCJOK, with payForItem ids 2, 4, 5,
		// 6 in order.
		shop.showGift(4);
		Assert.True(At(shop, "Gift1").activeSelf && At(shop, "Black").activeSelf);
		Click(shop, "Gift1/Buy");
		Assert.Equal(12000, Coins);
		Assert.True(PlayerPrefs.HasKey("buyNew"));
		Assert.False(At(shop, "Gift1").activeSelf);
		Click(shop, "Gift2/Buy");
		Assert.True(rvc.isPFOK() && !rvc.isCJOK());
		Click(shop, "Gift3/Buy");
		Assert.True(rvc.isCJOK());
		Assert.Equal(new[] { "payForItem 2", "payForItem 4", "payForItem 5", "payForItem 6" }, Activity.calls);
	}

	[Fact]
	public void UnpaidPurchaseGrantsNothingAndClosesTheGift()
	{
		var shop = Scenes.Shop();
		// Without answerPaid the payment fails: Gift5 still closes, but neither shopcurrency nor
		// buyNew is written.
		shop.showGift(8);
		Click(shop, "Gift5/Buy");
		Assert.Equal("payForItem 8", Activity.calls.Single());
		Assert.False(At(shop, "Gift5").activeSelf);
		Assert.False(PlayerPrefs.HasKey("shopcurrency") || PlayerPrefs.HasKey("buyNew"));
	}

	[Fact]
	public void NewPlayerPackOnlyWhileBlackFirstPackFourThenEightUntilBought()
	{
		var shop = Scenes.Shop();
		// showNEWGift does nothing unless black is set. The first offer is Gift1, the next Gift5,
		// and none once buyNew exists.
		shop.showNEWGift();
		Assert.False(At(shop, "Gift1").activeSelf);
		Activity.black = true;
		shop.showNEWGift();
		Assert.True(At(shop, "Gift1").activeSelf);
		shop.hideAllGift();
		shop.showNEWGift();
		Assert.True(At(shop, "Gift5").activeSelf);
		shop.hideAllGift();
		PlayerPrefs.SetInt("buyNew", 1);
		shop.showNEWGift();
		Assert.False(At(shop, "Gift5").activeSelf);
		shop.ShowBuy();
		Assert.True(At(shop, "HaveBuy").activeSelf);
		Click(shop, "HaveBuy/Button");
		Assert.False(At(shop, "HaveBuy").activeSelf);
	}

	[Fact]
	public void PauseStopsTimeUntilMenuOrContinue()
	{
		var shop = Scenes.Shop();
		int menu = 0, resumed = 0;
		shop.pauseMenu = () => menu++;
		shop.pauseContinue = () => resumed++;
		// ShowPause stops time, and Continue or Menu restore timeScale 1 and call their own
		// delegate. Each pause opening adds one showInsertAds.
		shop.ShowPause();
		Assert.Equal(0f, Time.timeScale);
		Assert.True(At(shop, "Pause").activeSelf);
		Click(shop, "Pause/Continue");
		Assert.Equal((1f, 0, 1, false), (Time.timeScale, menu, resumed, At(shop, "Pause").activeSelf));
		shop.ShowPause();
		Click(shop, "Pause/Menu");
		Assert.Equal((1f, 1, 1), (Time.timeScale, menu, resumed));
		shop.showToast("hi");
		shop.ExitGame();
		Assert.Equal(new[] { "showInsertAds", "showInsertAds", "showToast hi", "exitFromUnity" }, Activity.calls);
	}

	[Fact]
	public void FirstAndGameOverRewardsPayCoinsAndVideoBonusesOnlyWhileBlack()
	{
		var shop = Scenes.Shop();
		// Neither reward panel opens while black is unset.
		shop.ShowFirstReward();
		shop.ShowGameoverReward();
		Assert.False(At(shop, "First").activeSelf || At(shop, "Over").activeSelf);
		Activity.black = true;
		shop.ShowFirstReward();
		// With the toggle on, the first reward pays 300. With it off, it pays 100 (300 to 400).
		Click(shop, "First/Button");
		Assert.Equal(300, Coins);
		shop.ShowFirstReward();
		At(shop, "First/Toggle").GetComponent<UnityEngine.UI.Toggle>().isOn = false;
		Click(shop, "First/Button");
		Assert.Equal(400, Coins);

		// Continue on the game-over panel adds lastCoin (400 + 50 = 450), while Exit closes it
		// without paying.
		shop.lastCoin = 50;
		shop.ShowGameoverReward();
		Assert.True(At(shop, "Over").activeSelf);
		Click(shop, "Over/Continue");
		Assert.Equal(450, Coins);
		shop.ShowGameoverReward();
		Click(shop, "Over/Exit");
		Assert.False(At(shop, "Over").activeSelf);
		Assert.Equal(450, Coins);
		Assert.Equal(new[] { "showVideoAd", "onGameComplete", "showVideoAd", "onGameComplete" }, Activity.calls);

		// A video closed before its end pays no bonus.
		Activity.videoSkipped = true;
		// Coins still rise by 100 here (450 to 550), but the game-over Continue afterwards adds
		// nothing.
		shop.ShowFirstReward();
		Click(shop, "First/Button");
		Assert.Equal(550, Coins);
		shop.ShowGameoverReward();
		Click(shop, "Over/Continue");
		Assert.Equal(550, Coins);
	}

	[Fact]
	public void CoinsBoughtInTheShopCanBeSpentOnALockItemAndStay()
	{
		var shop = Scenes.Shop();
		var item = Scenes.Lock(Scenes.Obj("Item", null, false), TypeOfLock.Shop);
		var rvc = Scenes.Controller(null, new[] { item });
		item.gameObject.SetActive(true);
		Activity.answerPaid = true;
		// The Item1 coins, less the lock item's price, leave 1900, which also shows on the
		// controller's label.
		Click(shop, "Shop/Item1/Buy");
		rvc.ShopLockDialogYes();
		Assert.True(item.available);
		Assert.Equal(1900, Coins);
		Assert.Equal("1900", rvc.currencyLabel.text);
	}
}
