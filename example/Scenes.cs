using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>
/// The engine's part: builds the objects that the game's scenes hold, with the fields the scenes set. A scene's
/// root is built inactive and then activated, so every object wakes with its fields set, as from a scene file.
/// </summary>
public static class Scenes
{
	public static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		var go = new GameObject(name);
		go.SetActive(active);
		go.transform.parent = parent;
		return go;
	}

	/// <summary>The object at path under root, made where it is missing.</summary>
	public static GameObject At(Transform root, string path)
	{
		foreach (string part in path.Split('/'))
		{
			root = root.Find(part) ?? Obj(part, root).transform;
		}
		return root.gameObject;
	}

	public static UILabel Label(string name, Transform parent) => Obj(name, parent).AddComponent<UILabel>();

	public static AudioClip Clip(string name) => Resources.LoadAll("Sounds").OfType<AudioClip>().First(c => c.name == name);

	/// <summary>The global shop's canvas, kept across scenes: MyShop's panel and the popups its Init looks up.</summary>
	public static MyShop Shop()
	{
		var canvas = Obj("Canvas", null, false).transform;
		string[] buttons = { "Shop/Button", "Shop/Item1/Buy", "Shop/Item2/Buy", "Shop/Item3/Buy", "Pause/Menu", "Pause/Continue",
			"First/Button", "Over/Continue", "Over/Exit", "HaveBuy/Button" };
		foreach (string path in buttons.Concat(Enumerable.Range(1, 5).SelectMany(i => new[] { "Gift" + i + "/Buy", "Gift" + i + "/Close" })))
		{
			At(canvas, path).AddComponent<Button>();
		}
		At(canvas, "Shop/Coin/Text").AddComponent<Text>();
		At(canvas, "First/Toggle").AddComponent<Toggle>();
		foreach (string popup in new[] { "Pause", "First", "Over", "HaveBuy", "Black", "Gift1", "Gift2", "Gift3", "Gift4", "Gift5" })
		{
			At(canvas, popup).SetActive(false);
		}
		var shop = canvas.Find("Shop").gameObject.AddComponent<MyShop>();
		UnityEngine.Object.DontDestroyOnLoad(canvas.gameObject);
		canvas.gameObject.SetActive(true);
		return shop;
	}

	/// <summary>The lock items' controller with its labels, lock UIs, dialogs and sounds; lists of lock items.</summary>
	public static RewardedVideoController Controller(Transform parent, params LockItem[][] lists)
	{
		var go = Obj("RewardedVideoController", parent, false);
		var rvc = go.AddComponent<RewardedVideoController>();
		Transform t = go.transform;
		rvc.currencyLabel = Label("Currency", t);
		rvc.rewardAmountLabel = Label("RewardAmount", t);
		rvc.rewardAmountLabelFree = Label("RewardAmountFree", t);
		rvc.currentLockItemPriceLabel = Label("Price", t);
		rvc.buyPriceLabel = Label("BuyPrice", t);
		rvc.simpleLockUI = Obj("SimpleLock", t, false);
		rvc.simpleLockDialogUI = Obj("SimpleLockDialog", t, false);
		rvc.shopLockUI = Obj("ShopLock", t, false);
		rvc.shopLockDialogUI = Obj("ShopLockDialog", t, false);
		rvc.rewardDialogUI = Obj("RewardDialog", t, false);
		rvc.rewardDialogUIFree = Obj("RewardDialogFree", t, false);
		rvc.successSound = Clip("success");
		rvc.denySound = Clip("deny");
		foreach (var list in lists)
		{
			var listOfList = new ListOfList();
			listOfList.listItems.AddRange(list.Select(item => new ListItem { lockItem = item }));
			rvc.lockItems.Add(listOfList);
		}
		go.SetActive(true);
		return rvc;
	}

	public static LockItem Lock(GameObject go, TypeOfLock type, bool lockOnStart = true)
	{
		var item = go.AddComponent<LockItem>();
		item.typeLock = type;
		item.lockOnStart = lockOnStart;
		return item;
	}

	public static LevelItem Carousel(Transform root, string name, int count)
	{
		var panel = Obj(name, root, false);
		return new LevelItem
		{
			parentContainer = panel,
			childrenItems = Enumerable.Range(0, count).Select(i => Obj(name + i, panel.transform, false)).ToArray()
		};
	}

	/// <summary>
	/// The select scene: two carousels (levels, skins; the second skin locked behind coins), the lock items'
	/// controller, the containers, the joystick and the loading screen.
	/// </summary>
	public static Select SelectScene()
	{
		var root = Obj("SelectScene", null, false).transform;
		var containers = Obj("SelectItems", root);
		var levels = Carousel(containers.transform, "Level", 2);
		var skins = Carousel(containers.transform, "Skin", 2);
		var skinLocks = skins.childrenItems.Select(skin => Lock(skin, TypeOfLock.Shop, skin != skins.childrenItems[0])).ToArray();
		Controller(root, skinLocks);
		Obj("LoadingScreen", root).AddComponent<LoadingScreen>().loadingLabel = Label("LoadingLabel", root);
		root.Find("LoadingLabel").gameObject.SetActive(false);
		var select = Obj("Select", root).AddComponent<Select>();
		select.menuItems = new[] { levels, skins };
		select.selectItemContainer = containers;
		select.gameContainer = Obj("Game", root, false);
		select.JoyStick = Obj("JoyStick", root, false);
		root.gameObject.SetActive(true);
		return select;
	}

	/// <summary>The mouse: its collider, joystick, two skins' animators, HP bar and meow marker.</summary>
	public static HorseController Mouse(Transform parent)
	{
		var go = Obj("Mouse", parent);
		go.tag = "Player";
		go.AddComponent<CapsuleCollider>();
		var mouse = go.AddComponent<HorseController>();
		mouse.FPS = go.AddComponent<FirstPersonController>();
		mouse.controller = go.AddComponent<AnimalController>();
		mouse.animators = new[] { "Skin0", "Skin1" }.Select(n => Obj(n, go.transform, false).AddComponent<Animator>()).ToArray();
		mouse.modelAnimator = mouse.animators[0];
		mouse.HP = 100;
		mouse.HPlabel = Obj("HP", parent).AddComponent<UI2DSprite>();
		mouse.meow = Obj("Meow", go.transform, false);
		return mouse;
	}

	/// <summary>
	/// A round's scene: BroGame, the mouse, the sound player and a spawner with its prefabs (kept under an
	/// inactive holder, so they never wake) and spawn points.
	/// </summary>
	public static BroGame Round(int maxItems, int spawnPoints)
	{
		var root = Obj("Round", null, false).transform;
		var game = Obj("BroGame", root).AddComponent<BroGame>();
		game.maxItems = maxItems;
		game.countLabel = Label("Count", root);
		Mouse(root);
		var sound = Obj("SoundPlayer", root).AddComponent<SoundPlayer>();
		sound.loopSoundSource = sound.GetComponent<AudioSource>();
		var prefabs = Obj("Prefabs", root, false).transform;
		var spawner = Obj("Spawner", root).AddComponent<Spawner>();
		spawner.itemPrefab = Obj("Cheese", prefabs);
		var trap = Obj("Trap", prefabs);
		trap.AddComponent<CapsuleCollider>().isTrigger = true;
		trap.AddComponent<TrapItem>().trap = Clip("trap");
		spawner.mouseTrapsPrefab = trap;
		spawner.spawnPoints = Enumerable.Range(0, spawnPoints).Select(i => Spawn(root, i)).ToList();
		root.gameObject.SetActive(true);
		return game;
	}

	static Transform Spawn(Transform root, int i)
	{
		var point = Obj("Spawn" + i, root).transform;
		point.position = new Vector3(2 * i, 0, 0);
		return point;
	}
}
