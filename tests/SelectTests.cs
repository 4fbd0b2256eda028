/*
 * Checks the selection screens. Select steps between the menuItems carousels (parent) and their
 * childrenItems (child), shows ads and shop offers on some switches, and loads the chosen level.
 * SelectScript and Select3D are simpler pickers, while LoadLevelOnClick and AutoHide cover
 * navigation and timed hints. Activity.calls records each platform call, and that record is how
 * ads and offers are asserted.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SelectTests : World
{
	[Fact]
	public void SelectStepsCarouselsWithAdsThenLoadsTheChosenLevel()
	{
		Scenes.Shop();
		var select = Scenes.SelectScene();
		// menuItems[0] is the level carousel and [1] the skin carousel. Only the first parent
		// starts shown, each with its first child.
		var levels = select.menuItems[0];
		var skins = select.menuItems[1];
		Engine.Frame();
		Assert.True(levels.parentContainer.activeSelf && levels.childrenItems[0].activeSelf && skins.childrenItems[0].activeSelf);
		Assert.False(skins.parentContainer.activeSelf);

		// Left from child 0 wraps to child 1 of 2 and makes one showInsertAds call. The switch
		// back right adds no further call.
		select.SwitchLeftChild();
		Assert.Equal(1, levels.childrenIndex);
		Assert.Equal(new[] { false, true }, levels.childrenItems.Select(c => c.activeSelf));
		Assert.Equal(new[] { "showInsertAds" }, Activity.calls);
		select.SwitchRightchild();
		Assert.Equal(0, levels.childrenIndex);
		Assert.Single(Activity.calls);

		// Left on the parent wraps from the level carousel to the skin carousel and hides the
		// previous one. Right wraps back to index 0.
		select.SwitchLeftParent();
		Assert.True(skins.parentContainer.activeSelf);
		Assert.False(levels.parentContainer.activeSelf);
		select.SwitchRightchild();
		select.SwitchRightParent();
		Assert.Equal(0, select.menuIndex);
		select.SwitchRightchild();

		var label = LoadingScreen.Instance.loadingLabel;
		// After 0.5 s LabelUpdate has appended one dot, and Load then resets the text to plain
		// Loading.
		LoadingScreen.Instance.StartCoroutine(LoadingScreen.Instance.LabelUpdate());
		Engine.Frame(0.5f);
		Assert.Equal("Loading.", label.text);
		select.Load();
		// The child switches above left both carousels at 1. Load stores (1, 1), shows the game
		// container and joystick, and the next frame opens level2.
		Assert.Equal(new[] { 1, 1 }, BroGame.selectIndexes);
		Assert.True(select.gameContainer.activeSelf && select.JoyStick.activeSelf);
		Assert.True(label.gameObject.activeSelf);
		Assert.Equal("Loading", label.text);
		Engine.Frame();
		Assert.Equal("level2", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void EvenSwitchesOfferTheUnboughtPackOnlyWhileBlack()
	{
		var shop = Scenes.Shop();
		var select = Scenes.SelectScene();
		select.SwitchRightchild();
		select.SwitchRightchild();
		// Without black, even-numbered switches show no gift. With black set, the fourth switch
		// shows Gift3 on the level carousel.
		Assert.False(At(shop, "Gift3").activeSelf);
		Activity.black = true;
		select.SwitchRightchild();
		select.SwitchRightchild();
		Assert.True(At(shop, "Gift3").activeSelf);
		Assert.Equal(new[] { "showInsertAds" }, Activity.calls);

		// On the skin carousel the offer is Gift2. After jspf("") the same two switches no longer
		// show it.
		shop.hideAllGift();
		select.SwitchRightParent();
		select.SwitchRightchild();
		select.SwitchRightchild();
		Assert.True(At(shop, "Gift2").activeSelf);
		shop.hideAllGift();
		RewardedVideoController.Instance.jspf("");
		select.SwitchRightchild();
		select.SwitchRightchild();
		Assert.False(At(shop, "Gift2").activeSelf);
	}

	[Fact]
	public void CategoryCarouselOpensTheCarouselItChose()
	{
		Scenes.Shop();
		var select = Scenes.SelectScene();
		// With isCategory on the level carousel, right moves to index 1 and shows that carousel,
		// and left returns to 0 and hides it.
		select.menuItems[0].isCategory = true;
		select.SwitchRightParent();
		Assert.Equal(1, select.menuIndex);
		Assert.True(select.menuItems[1].parentContainer.activeSelf);
		Assert.False(select.menuItems[0].parentContainer.activeSelf);
		select.SwitchLeftParent();
		Assert.Equal(0, select.menuIndex);
		Assert.False(select.menuItems[1].parentContainer.activeSelf);
		select.ShowHelpContainer();
		Assert.False(select.gameContainer.activeSelf);
	}

	[Fact]
	public void ParentArrowsKeepASingleCarouselShown()
	{
		var root = Scenes.Obj("Scene", null, false).transform;
		var select = Scenes.Obj("Select", root).AddComponent<Select>();
		select.menuItems = new[] { Scenes.Carousel(root, "Level", 1) };
		root.gameObject.SetActive(true);
		// With a single carousel, both arrows wrap onto itself, and it must still be shown
		// afterwards.
		select.SwitchRightParent();
		Assert.True(select.menuItems[0].parentContainer.activeSelf);
		select.SwitchLeftParent();
		Assert.True(select.menuItems[0].parentContainer.activeSelf);
	}

	[Fact]
	public void PickersWrapAroundOneItemAtATimeAndSwitchContainers()
	{
		Scenes.Shop();
		var root = Scenes.Obj("Scene", null, false).transform;
		var items = Enumerable.Range(0, 3).Select(i => Scenes.Obj("Item" + i, root, false)).ToArray();
		var picker = Scenes.Obj("Picker", root).AddComponent<SelectScript>();
		picker.items = items;
		picker.selectContainer = Scenes.Obj("Select", root);
		picker.gameContainer = Scenes.Obj("Game", root);
		picker.helpContainer = Scenes.Obj("Help", root, false);
		// With openHelpOnStart set, only the help container is shown after the first frame.
		picker.openHelpOnStart = true;
		var picker3D = Scenes.Obj("Picker3D", root).AddComponent<Select3D>();
		picker3D.SelectItems = new[] { Scenes.Obj("A", root, false), Scenes.Obj("B", root, false) };
		root.gameObject.SetActive(true);
		Assert.True(items[0].activeSelf);
		Engine.Frame();
		Assert.True(picker.helpContainer.activeSelf);
		Assert.False(picker.selectContainer.activeSelf || picker.gameContainer.activeSelf);

		// SwitchLeft from item 0 wraps to item 2, and SwitchRight wraps back to 0.
		picker.gameObject.SendMessage("SwitchLeft");
		Assert.Equal(new[] { false, false, true }, items.Select(i => i.activeSelf));
		picker.gameObject.SendMessage("SwitchRight");
		Assert.Equal(new[] { true, false, false }, items.Select(i => i.activeSelf));
		picker.gameObject.SendMessage("Load");
		Assert.True(picker.gameContainer.activeSelf);
		picker.gameObject.SendMessage("Close");
		Assert.True(picker.selectContainer.activeSelf);
		Assert.False(picker.gameContainer.activeSelf || picker.helpContainer.activeSelf);

		// Before SetBoolTrue, Right leaves every item hidden. Afterwards, Left and Right step and
		// wrap over the two items.
		picker3D.Right();
		Assert.DoesNotContain(picker3D.SelectItems, i => i.activeSelf);
		picker3D.SetBoolTrue();
		picker3D.Left();
		Assert.Equal(new[] { false, true }, picker3D.SelectItems.Select(i => i.activeSelf));
		picker3D.Right();
		Assert.Equal(new[] { true, false }, picker3D.SelectItems.Select(i => i.activeSelf));
	}

	[Fact]
	public void LevelButtonLoadsOrPausesForSelectAndAutoHideHidesAfterFiveSeconds()
	{
		var shop = Scenes.Shop();
		var button = Scenes.Obj("Button").AddComponent<LoadLevelOnClick>();
		// With no levelName the click loads nothing, so the active scene name stays null.
		button.gameObject.SendMessage("OnClick");
		Engine.Frame();
		Assert.Null(SceneManager.GetActiveScene().name);
		button.levelName = "level1";
		button.gameObject.SendMessage("OnClick");
		Engine.Frame();
		Assert.Equal("level1", SceneManager.GetActiveScene().name);

		// A button that targets select doesn't leave the level at once. It opens the Pause panel
		// with time stopped, and Pause/Menu then loads select and restores timeScale 1.
		button = Scenes.Obj("Back").AddComponent<LoadLevelOnClick>();
		button.levelName = "select";
		button.gameObject.SendMessage("OnClick");
		Engine.Frame();
		Assert.Equal("level1", SceneManager.GetActiveScene().name);
		Assert.True(At(shop, "Pause").activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Click(shop, "Pause/Menu");
		Engine.Frame();
		Assert.Equal("select", SceneManager.GetActiveScene().name);
		Assert.Equal(1f, Time.timeScale);

		var hint = Scenes.Obj("Hint").AddComponent<AutoHide>();
		bool called = false;
		hint.callBack = () => called = true;
		// The hint stays visible through 5 s, and on the sixth second it is hidden and callBack
		// runs.
		Engine.Frame(1f, 5);
		Assert.True(hint.gameObject.activeSelf);
		Engine.Frame(1f);
		Assert.False(hint.gameObject.activeSelf);
		Assert.True(called);
	}
}
