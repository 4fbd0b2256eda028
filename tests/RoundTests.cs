/*
 * Drives a round of play: Scenes.Round builds a level, and the tests check spawning, trap hits,
 * the mouse's health, skin and turning, scaring men, game over, and paired teleports. Touching
 * makes a tagged object with a capsule collider to act as the other side of a trigger. Triggers
 * are fired directly by SendMessage, so no physics step is involved.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class RoundTests : World
{
	static Collider Touching(string tag)
	{
		var go = Scenes.Obj(tag);
		go.tag = tag;
		return go.AddComponent<CapsuleCollider>();
	}

	[Fact]
	public void SpawnerPutsItemsThenTrapsEachOnItsOwnPoint()
	{
		// With arguments (2, 5), the round spawns 2 cheeses and 3 traps, 5 objects in all, each at
		// a different x.
		Scenes.Round(2, 5);
		Engine.Frame();
		var spawned = Object.FindObjectsOfType<Transform>().Where(t => t.name.EndsWith("(Clone)")).ToList();
		Assert.Equal(2, spawned.Count(t => t.name == "Cheese(Clone)"));
		Assert.Equal(3, spawned.Count(t => t.name == "Trap(Clone)"));
		Assert.Equal(5, spawned.Select(t => t.position.x).Distinct().Count());
	}

	[Fact]
	public void TrapHurtsOnceSoundsGoesAndCounts()
	{
		var game = Scenes.Round(0, 1);
		Engine.Frame(0.1f, 2);
		var mouse = HorseController.Instance;
		var trap = Object.FindObjectsOfType<TrapItem>().Single();
		// The first hit leaves the mouse at 80 HP, hides the trap, sets the count label to 1 and
		// plays the trap clip on a one-shot child.
		trap.gameObject.SendMessage("OnTriggerEnter", mouse.GetComponent<Collider>());
		Assert.Equal(80, mouse.HP);
		Assert.False(trap.gameObject.activeSelf);
		Assert.Equal("1", game.countLabel.text);
		var oneShot = SoundPlayer.Instance.transform.Find("OneShotObject_trap");
		Assert.Equal("trap", oneShot.GetComponent<AudioSource>().playedOneShots.Single().name);
		// Re-enabling the same trap and triggering it again changes neither HP nor the count.
		trap.gameObject.SetActive(true);
		trap.gameObject.SendMessage("OnTriggerEnter", mouse.GetComponent<Collider>());
		Assert.Equal(80, mouse.HP);
		Assert.Equal(1, game.countPickUpItems);
		Engine.Frame(0.6f);
		Assert.Null(SoundPlayer.Instance.transform.Find("OneShotObject_trap"));
	}

	[Fact]
	public void MouseShowsHpSkinKittenSafetyTurnsAndTerrifiesMen()
	{
		// Index 1 in selectIndexes chooses the skin, so animators[1] is the one shown and driven.
		BroGame.selectIndexes = new[] { 0, 1 };
		Scenes.Round(0, 0);
		var mouse = HorseController.Instance;
		var kitten = Touching("Kitten");
		Engine.Frame();
		Assert.True(mouse.animators[1].gameObject.activeSelf);
		mouse.FPS.m_Input.y = 0.7f;
		Engine.Frame();
		// A forward input of 0.7 shows up as MoveSpeed 1, so the parameter is not the raw input
		// value.
		Assert.Equal(1f, mouse.animators[1].GetFloat("MoveSpeed"));
		mouse.FPS.m_Input.y = 0;

		// A kitten costs 20 HP (fill 0.8) and shows meow. A touch 1 s later costs nothing. After
		// six more seconds meow is hidden and the next touch takes HP to 60.
		mouse.gameObject.SendMessage("OnTriggerEnter", kitten);
		Engine.Frame(1f);
		Assert.Equal(80, mouse.HP);
		Assert.Equal(0.8f, mouse.HPlabel.fillAmount, 3);
		Assert.True(mouse.meow.activeSelf);
		mouse.gameObject.SendMessage("OnTriggerEnter", kitten);
		Assert.Equal(80, mouse.HP);
		Engine.Frame(1f, 6);
		Assert.False(mouse.meow.activeSelf);
		mouse.gameObject.SendMessage("OnTriggerEnter", kitten);
		Assert.Equal(60, mouse.HP);

		mouse.MoveForwardPress();
		Assert.Equal(1f, mouse.modelAnimator.GetFloat("MoveSpeed"));
		mouse.TurnLeft();
		Assert.Equal(-1, mouse.modelAnimator.GetInteger("TurnSpeed"));
		// The mouse turns left through two 1 s frames, then is released, so the result equals
		// start rotated by -2 × rotationSpeed degrees about y, compared on y and w.
		var start = mouse.transform.rotation;
		Engine.Frame(1f, 2);
		mouse.TurnRelease();
		Engine.Frame(1f);
		var expected = start * Quaternion.Euler(new Vector3(0, -2 * mouse.rotationSpeed, 0));
		Assert.Equal(expected.y, mouse.transform.rotation.y, 4);
		Assert.Equal(expected.w, mouse.transform.rotation.w, 4);

		var man = Touching("Man");
		// The man's Scared marker starts hidden, and the mouse touching him shows it.
		man.gameObject.AddComponent<ManTerrified>().terrifiedMarker = Scenes.Obj("Scared", man.transform, false);
		mouse.gameObject.SendMessage("OnTriggerEnter", man);
		Assert.True(man.transform.Find("Scared").gameObject.activeSelf);
	}

	[Fact]
	public void GameOverRunsOnceWhileHpStaysAtZero()
	{
		// With Activity.black set and HP at 0, five frames end the round, call onGameComplete
		// exactly once and open the shop's Over panel.
		Activity.black = true;
		var shop = Scenes.Shop();
		var game = Scenes.Round(0, 0);
		Engine.Frame();
		Assert.True(game.isStart);
		HorseController.Instance.HP = 0;
		Engine.Frame(0.1f, 5);
		Assert.False(game.isStart);
		Assert.Equal(1, Activity.calls.Count(c => c == "onGameComplete"));
		Assert.True(At(shop, "Over").activeSelf);
	}

	static Teleport MakeTeleport(Transform root, int i)
	{
		var go = Scenes.Obj("Teleport" + i, root);
		go.AddComponent<CapsuleCollider>().isTrigger = true;
		var teleport = go.AddComponent<Teleport>();
		teleport.exitPoint = Scenes.Obj("Exit", go.transform).transform;
		teleport.exitPoint.gameObject.AddComponent<Renderer>();
		// Exit i sits at x = 10·i and is turned 90·i degrees, so the two exits differ in both
		// position and rotation.
		teleport.exitPoint.position = new Vector3(10 * i, 0, 5);
		teleport.exitPoint.rotation = Quaternion.Euler(new Vector3(0, 90 * i, 0));
		return teleport;
	}

	[Fact]
	public void TeleportSendsToTheOtherExitWhichStaysSolidUntilTheTimerPasses()
	{
		var root = Scenes.Obj("Scene", null, false).transform;
		Scenes.Obj("Teleports", root).AddComponent<TeleportsController>();
		var teleports = new[] { MakeTeleport(root, 0), MakeTeleport(root, 1) };
		root.gameObject.SetActive(true);
		var player = Touching("Player");
		Engine.Frame(0.01f);
		Assert.False(teleports[1].exitPoint.GetComponent<Renderer>().enabled);

		// Entering teleport 0 moves the player to exit 1 and makes teleport 1's collider solid, so
		// touching it right away does nothing. After reactivateTimer it is a trigger again and
		// sends the player to exit 0.
		teleports[0].gameObject.SendMessage("OnTriggerEnter", player);
		Assert.Equal(teleports[1].exitPoint.position, player.transform.position);
		Assert.Equal(teleports[1].exitPoint.rotation, player.transform.rotation);
		Assert.False(teleports[1].GetComponent<CapsuleCollider>().isTrigger);
		player.transform.position = Vector3.zero;
		teleports[1].gameObject.SendMessage("OnTriggerEnter", player);
		Assert.Equal(Vector3.zero, player.transform.position);

		Engine.Frame(teleports[1].reactivateTimer);
		Assert.True(teleports[1].GetComponent<CapsuleCollider>().isTrigger);
		teleports[1].gameObject.SendMessage("OnTriggerEnter", player);
		Assert.Equal(teleports[0].exitPoint.position, player.transform.position);
	}
}
