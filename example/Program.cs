using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: plays the engine's part for one round, from the select scene to the end of the round, and prints
/// what the game logs and the end state.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Engine.Reset();
		Engine.buildScenes = new[] { "boot", "select", "level1", "level2" };
		Application.dataPath = Path.Combine(AppContext.BaseDirectory, "Assets");
		// Each finished load calls this handler: the select scene is built by SelectScene, and any
		// other scene is built as a round.
		SceneManager.sceneLoaded += (scene, mode) =>
		{
			if (scene.name == "select") Scenes.SelectScene();
			else Scenes.Round(1, 6);
		};
		Scenes.Shop();
		SceneManager.LoadScene("select");
		// Frame begins with SceneManager.LoadPending, so the load requested above takes effect
		// only here, before Start and Update run.
		Engine.Frame();

		Debug.Log("-- select: the skins carousel, one step right, then Load");
		var select = Select.Instance;
		select.SwitchRightParent();
		select.SwitchRightchild();
		select.Load();
		// Four quarter-second frames give the load started by Load time to finish and the new
		// round time to start.
		Engine.Frame(0.25f, 4);

		Debug.Log("-- round in " + SceneManager.GetActiveScene().name + ": the mouse runs into the traps");
		var mouse = HorseController.Instance;
		var collider = mouse.GetComponent<Collider>();
		foreach (var trap in UnityEngine.Object.FindObjectsOfType<TrapItem>())
		{
			// SendMessage calls OnTriggerEnter on every MonoBehaviour of the trap's object. It
			// does nothing when the trap is inactive.
			trap.gameObject.SendMessage("OnTriggerEnter", collider);
			Engine.Frame(0.5f);
			Debug.Log("HP " + mouse.HP + ", pickups " + BroGame.Instance.countPickUpItems);
		}
		Engine.Frame(0.5f);

		Console.WriteLine();
		Console.WriteLine("HP: " + mouse.HP);
		// First throws when no animator's object is active.
		Console.WriteLine("skin shown: " + mouse.animators.First(a => a.gameObject.activeSelf).name);
		Console.WriteLine("pickups: " + BroGame.Instance.countPickUpItems);
		Console.WriteLine("round running: " + BroGame.Instance.isStart);
		Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
		Console.WriteLine("coins: " + PlayerPrefs.GetInt("shopcurrency", 0));
	}
}
