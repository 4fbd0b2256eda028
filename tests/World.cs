/*
 * Base class for every test class. The constructor resets the engine, sets the build scene list,
 * points dataPath at the bundled Assets, collects every logged message into log and clears
 * selectIndexes. The helpers find and click shop panels by path under the shop's parent. Parallel
 * runs are disabled because this state is static and shared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using com.unity3d.player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a clean world, with the example's clips and the log kept.</summary>
public abstract class World
{
	protected readonly List<string> log = new List<string>();

	protected World()
	{
		Engine.Reset();
		Engine.buildScenes = new[] { "boot", "select", "level1", "level2" };
		Application.dataPath = Path.Combine(AppContext.BaseDirectory, "Assets");
		Application.logMessageReceived += (text, stack, type) => log.Add(text);
		BroGame.selectIndexes = null;
	}

	protected static Activity Activity => UnityPlayer.currentActivity;

	protected static void Click(MyShop shop, string path) =>
		At(shop, path).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();

	protected static GameObject At(MyShop shop, string path) => shop.transform.parent.Find(path).gameObject;

	/// <summary>
	/// Reads a non-public instance field by name through reflection.
	/// </summary>
	protected static T Field<T>(object target, string name) =>
		(T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
}
