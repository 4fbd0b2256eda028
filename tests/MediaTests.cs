/*
 * Exercises the sound, screenshot and inventory components against the test engine. Each test
 * builds objects through Scenes, drives them by direct calls or SendMessage, advances simulated
 * time with Engine.Frame, and then checks the hierarchy, component state, the collected log and
 * saved preferences. The Player helper gives every sound test a SoundPlayer whose one AudioSource
 * is both the loop source and the only entry in sources.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MediaTests : World
{
	/// <summary>
	/// The object is created inactive so the loop source and sources array are assigned before the
	/// component becomes active.
	/// </summary>
	static SoundPlayer Player()
	{
		var go = Scenes.Obj("Sounds", null, false);
		var player = go.AddComponent<SoundPlayer>();
		player.loopSoundSource = go.GetComponent<AudioSource>();
		player.sources = new[] { player.loopSoundSource };
		go.SetActive(true);
		return player;
	}

	[Fact]
	public void SoundPlayerPlaysOneShotsAndLoopsAndTheButtonTogglesSound()
	{
		var player = Player();
		var loop = player.loopSoundSource;
		player.PlaySound(Scenes.Clip("trap"));
		Assert.NotNull(player.transform.Find("OneShotObject_trap"));
		// A one-shot lives on a child named OneShotObject_<clip>, and after 0.6 s of frames that
		// child must be gone.
		Engine.Frame(0.6f);
		Assert.Null(player.transform.Find("OneShotObject_trap"));

		player.PlayLoopSound(Scenes.Clip("trap"));
		// A second default-loop request while one is already playing leaves the first clip
		// running, as the next assertion shows.
		player.PlayLoopSound(Scenes.Clip("deny"));
		Assert.Equal(("trap", true, true), (loop.clip.name, loop.loop, loop.isPlaying));
		// Giving a name puts the loop on its own child, LoopSoundObject_music, with a separate
		// looping source.
		player.PlayLoopSound(Scenes.Clip("deny"), 0, "music");
		var music = player.transform.Find("LoopSoundObject_music").GetComponent<AudioSource>();
		Assert.True(music.isPlaying && music.loop);
		player.SetLoopVolume(0.5f);
		player.SetLoopPitch(2f);
		player.MuteSounds(true);
		// Volume reaches both loop sources, but MuteSounds(true) mutes the default loop and leaves
		// the named one unmuted.
		Assert.Equal((0.5f, 0.5f, 2f, true, false), (loop.volume, music.volume, loop.pitch, loop.mute, music.mute));
		player.StopLoopSound("music");
		player.StopLoopSound();
		Assert.Null(player.transform.Find("LoopSoundObject_music"));
		Assert.False(loop.isPlaying);
		// With a 1 s delay, nothing plays after 0.6 s, and the deny loop runs after 1.2 s.
		player.PlayLoopSound(Scenes.Clip("deny"), 1f);
		Engine.Frame(0.6f);
		Assert.False(loop.isPlaying);
		Engine.Frame(0.6f);
		Assert.Equal(("deny", true), (loop.clip.name, loop.isPlaying));

		var go = Scenes.Obj("SoundButton", null, false);
		var button = go.AddComponent<SoundVolumeController>();
		button.spr = go.AddComponent<UI2DSprite>();
		button.btn = go.AddComponent<UIButton>();
		(button.spriteOn, button.spriteOff) = (new Sprite(), new Sprite());
		go.SetActive(true);
		// With no saved preference the button starts on, with listener volume 1 and the on sprite.
		Assert.Equal((1f, button.spriteOn), (AudioListener.volume, button.spr.sprite2D));
		go.SendMessage("OnClick");
		Assert.Equal((0f, button.spriteOff, button.spriteOff), (AudioListener.volume, button.spr.sprite2D, button.btn.normalSprite2D));
		// The off state is saved as 0 under SoundVolumeController_isOn, and PublicOnClick toggles
		// back just like a click.
		Assert.Equal(0, PlayerPrefs.GetInt("SoundVolumeController_isOn"));
		button.PublicOnClick();
		Assert.Equal(1f, AudioListener.volume);
	}

	[Fact]
	public void DelayedLoopCancelledBeforeItFiresAndUnknownClipsWarned()
	{
		var player = Player();
		player.PlayLoopSound(Scenes.Clip("trap"), 1f);
		// Stopping before the 1 s delay elapses cancels the pending loop, so it still isn't
		// playing after 1.8 s.
		player.StopLoopSound();
		Engine.Frame(0.6f, 3);
		Assert.False(player.loopSoundSource.isPlaying);

		string dir = Directory.CreateTempSubdirectory().FullName;
		Directory.CreateDirectory(Path.Combine(dir, "Resources", "Sounds"));
		File.Copy(Path.Combine(Application.dataPath, "Resources", "Sounds", "trap.wav"), Path.Combine(dir, "Resources", "Sounds", "ghost.wav"));
		// Scenes.Clip can load ghost from the copied file, but PlaySound still logs that it can't
		// find that name and creates no one-shot child.
		Application.dataPath = dir;
		player.PlaySound(Scenes.Clip("ghost"));
		Assert.Contains("Can't find audioclip with name : ghost", log);
		Assert.Null(player.transform.Find("OneShotObject_ghost"));
		player.PlaySound(null);
		Assert.Contains("Audioclip not attached to script", log);
	}

	[Fact]
	public void ScreenshotMakerWritesOnePngPerItemInOrder()
	{
		// Shots are written under dataPath/screenshots, so a temporary directory keeps each run's
		// files apart.
		Application.dataPath = Directory.CreateTempSubdirectory().FullName;
		var camera = Scenes.Obj("Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		var root = Scenes.Obj("Scene", null, false).transform;
		var maker = Scenes.Obj("Maker", root).AddComponent<ScreenshotMaker>();
		// The expected file names follow screen_<prefix>_<item>_<width>x<height>.png, one for each
		// item.
		maker.items = new[] { Scenes.Obj("Tree", root, false), Scenes.Obj("Rock", root, false) };
		(maker.width, maker.height, maker.prefix) = (64, 32, "p");
		root.gameObject.SetActive(true);
		Engine.Frame(0.1f, 3);
		foreach (string name in new[] { "Tree", "Rock" })
		{
			byte[] png = File.ReadAllBytes(Path.Combine(Application.dataPath, "screenshots", "screen_p_" + name + "_64x32.png"));
			// The first bytes must match the PNG signature, and width and height are read
			// big-endian at offsets 16 and 20, where the IHDR chunk stores them.
			Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
			Assert.Equal((64, 32), (BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20))));
		}
		// Afterwards no item is left shown, and the main camera's aspect is 16/9 rather than the
		// 2:1 of the 64x32 shots.
		Assert.DoesNotContain(maker.items, i => i.activeSelf);
		Assert.Equal(16f / 9f, Camera.main.aspect);
	}

	[Fact]
	public void InventoryEquipsListedAndRandomItemsAndTheSlotSwapsWithTheHeldItem()
	{
		var database = Scenes.Obj("Database").AddComponent<InvDatabase>();
		var random = Scenes.Obj("Random").AddComponent<EquipRandomItem>();
		random.equipment = Scenes.Obj("Other").AddComponent<InvEquipment>();
		// This click happens while the database is still empty and must not throw.
		random.gameObject.SendMessage("OnClick");
		database.items.Add(new InvBaseItem { name = "Sword", slot = InvBaseItem.Slot.Weapon, minItemLevel = 3, maxItemLevel = 5 });
		database.items.Add(new InvBaseItem { name = "Shield", slot = InvBaseItem.Slot.Shield });
		var hero = Scenes.Obj("Hero", null, false);
		// ID 9 matches no item, so it is skipped with a logged warning while IDs 0 and 1 are
		// equipped, and EquipItems removes itself after the frame.
		hero.AddComponent<EquipItems>().itemIDs = new[] { 0, 9, 1 };
		hero.SetActive(true);
		Engine.Frame();
		var equipment = hero.GetComponent<InvEquipment>();
		var sword = equipment.GetItem(InvBaseItem.Slot.Weapon);
		Assert.Equal("Sword", sword.baseItem.name);
		// The level is drawn from the Sword's 3..5 range, and the quality cast to int falls
		// between 0 and 11.
		Assert.InRange(sword.itemLevel, 3, 5);
		Assert.InRange((int)sword.quality, 0, 11);
		Assert.Equal("Shield", equipment.GetItem(InvBaseItem.Slot.Shield).baseItem.name);
		Assert.Contains("Can't resolve the item ID of 9", log);
		Assert.Null(hero.GetComponent<EquipItems>());

		random.gameObject.SendMessage("OnClick");
		// The random pick fills exactly one of the two slots, and its id indexes back to the same
		// database entry.
		var picked = new[] { InvBaseItem.Slot.Weapon, InvBaseItem.Slot.Shield }.Select(random.equipment.GetItem).Single(i => i != null);
		Assert.Same(database.items[picked.id], picked.baseItem);

		var slot = Scenes.Obj("Slot").AddComponent<UIEquipmentSlot>();
		slot.equipment = equipment;
		slot.slot = InvBaseItem.Slot.Weapon;
		var held = new InvGameItem(0, database.items[0]);
		UIItemSlot.heldItem = held;
		// A click swaps the held item with the slot's current item. When equipment is null, the
		// click changes nothing.
		slot.gameObject.SendMessage("OnClick");
		Assert.Same(held, equipment.GetItem(InvBaseItem.Slot.Weapon));
		Assert.Same(sword, UIItemSlot.heldItem);
		slot.equipment = null;
		slot.gameObject.SendMessage("OnClick");
		Assert.Same(sword, UIItemSlot.heldItem);
	}
}
