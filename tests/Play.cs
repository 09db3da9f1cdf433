using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The tests share the engine's live objects and the game's static fields, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives a level as the host does: cleared prefs, the host's level builders, frames and taps.</summary>
static class Play
{
	public static GameController Game => GameController.instance;

	public static void Level(string name, bool tutorialDone = true)
	{
		PlayerPrefs.DeleteAll();
		if (tutorialDone) { PlayerPrefs.SetInt("tutorial", 1); }
		Boost.doublecoin = Boost.superpower = Boost.shortgun = Boost.motor = Boost.moreHealth = false;
		Host.played.Clear();
		Levels.Register();
		Host.LoadLevel(name);
	}

	public static void Seconds(float seconds)
	{
		for (int frame = (int)Math.Round(seconds * 60); frame > 0; frame--) { Host.Frame(1f / 60); }
	}

	/// <summary>Runs frames until done holds, for at most the given seconds.</summary>
	public static bool Until(Func<bool> done, float seconds = 10f)
	{
		for (int frame = (int)(seconds * 60); frame > 0 && !done(); frame--) { Host.Frame(1f / 60); }
		return done();
	}

	/// <summary>An enemy or item in the level's pool, dx ahead of the hero.</summary>
	public static GameObject Ahead(string name, float dx)
	{
		GameObject target = new GameObject(name) { tag = "Enemy" };
		target.transform.position = Player.instance.transform.position + Vector3.right * dx;
		Game.poolObjects.Add(target);
		return target;
	}

	/// <summary>The texts of the score and text popups on show.</summary>
	public static IEnumerable<string> Popups()
	{
		return Game.poolEffs.Where(e => e.activeSelf && e.transform.childCount > 0).Select(e => e.transform.GetChild(0).GetComponent<Text>().text);
	}

	public static GameObject Find<T>()
	{
		return Host.objects.Find(o => o.GetComponent<T>() != null);
	}
}
