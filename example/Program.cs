// The host example: does the engine's part for the game's scripts on the Unity stand-in. It loads
// the levels, runs the frames and hands the player's taps to the game's handlers, one command a
// line, and after each prints what the screen would show.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

static class Program
{
	/// <summary>
	/// Printed whenever Run returns false: an unknown command or a missing or bad argument.
	/// </summary>
	const string Commands = "commands: wait S | equip N | play | challenge | close | jump | attack | revive | pause | resume | sound on|off | music on|off | quit";
	/// <summary>
	/// How many entries of Host.played have been printed so far, so that each Show prints only the
	/// new ones.
	/// </summary>
	static int shown;

	static void Main()
	{
		Levels.Register();
		Host.LoadLevel("Menu");
		// One frame before the first print, so each behaviour's Start has run.
		Host.Frame(1f / 60);
		Show();
		// Ends on end of input, or on a line that reads "quit" once trimmed.
		for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) { continue; }
			Console.WriteLine("> " + line.Trim());
			// Only the first two words count; any further words are ignored.
			if (!Run(words[0], words.Length > 1 ? words[1] : ""))
			{
				Console.WriteLine(Commands);
				continue;
			}
			// A tap is taken in a frame, which then shows what it changed.
			if (words[0] != "wait") { Host.Frame(1f / 60); }
			Show();
		}
	}

	static bool Run(string command, string argument)
	{
		switch (command)
		{
			case "wait" when float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
				// Frames are round(S * 60), so "wait 0.5" runs 30 frames and zero or a negative
				// value runs none; no extra frame follows a wait.
				for (int frame = (int)Math.Round(seconds * 60); frame > 0; frame--) { Host.Frame(1f / 60); }
				return true;
			case "equip" when int.TryParse(argument, out int item):
				return Tap<Boost>(boost => boost.Equip(item));
			case "play":
				return Tap<Boost>(boost => boost.Play());
			case "challenge":
				// Searches every registered object, inactive ones too, because the panel is built
				// hidden.
				Host.objects.Find(o => o.GetComponent<Challenge>() != null).SetActive(true);
				return true;
			case "close":
				return Tap<Challenge>(challenge => challenge.Close());
			case "jump":
				return Tap<Player>(player => player.Jump());
			case "attack":
				return Tap<Player>(player => player.Attack());
			case "revive":
				return Tap<UIControler>(ui => ui.Revive());
			case "pause":
			case "resume":
				// Sends true for pause and false for resume to each active object. The list is
				// copied first because handlers may change it.
				foreach (GameObject gameObject in Host.objects.Where(o => o.activeInHierarchy).ToArray()) { gameObject.SendMessage("OnApplicationPause", command == "pause"); }
				return true;
			case "sound" when argument == "on" || argument == "off":
				// Stores the setting, then copies it into the live SoundManager; music is only
				// stored.
				ExtensionMethods.Sound(argument == "on");
				SoundManager.instance.sound = ExtensionMethods.Sound();
				return true;
			case "music" when argument == "on" || argument == "off":
				ExtensionMethods.Music(argument == "on");
				return true;
		}
		return false;
	}

	static bool Tap<T>(Action<T> tap) where T : Object
	{
		T target = Object.FindObjectOfType<T>();
		// Always reports success, so a tap with no active target prints this note instead of the
		// command list.
		if (target == null) { Console.WriteLine("  (nothing here takes that tap)"); }
		else { tap(target); }
		return true;
	}

	static void Show()
	{
		GameController game = Object.FindObjectOfType<GameController>();
		// The level is told apart by whether an active GameController exists.
		if (game == null) { Console.WriteLine("[Menu]"); }
		else
		{
			Player hero = Player.instance;
			Console.WriteLine("[GamePlay] score " + game.score.ToString("N0") + "  distance " + game.distance.ToString("N0") + " m  "
				+ game.bg.First(b => b.activeSelf).name + "  health " + hero.health + "  revive price " + game.ui.priceRevive);
		}
		// On GamePlay the screen is what lies within 12 units of the camera.
		foreach (GameObject gameObject in Host.objects.Where(o => o.activeInHierarchy && (game == null || Math.Abs(o.transform.position.x - MainCamera.position.x) <= 12f)))
		{
			Text text = gameObject.GetComponent<Text>();
			if (text != null && text.text != "") { Console.WriteLine("  " + gameObject.name + ": " + text.text); }
		}
		if (game != null)
		{
			float x = Player.instance.transform.position.x;
			// Active enemy-tagged pooled objects from 0 to 15 units ahead of the hero, nearest
			// first, each with its distance to one decimal.
			Console.WriteLine("  ahead: " + string.Join(", ", game.poolObjects
				.Where(o => o.activeSelf && o.tag == "Enemy" && o.transform.position.x >= x && o.transform.position.x - x <= 15f)
				.OrderBy(o => o.transform.position.x).Select(o => o.name + " " + (o.transform.position.x - x).ToString("0.0"))));
		}
		if (Host.played.Count > shown) { Console.WriteLine("  played: " + string.Join(", ", Host.played.Skip(shown))); }
		shown = Host.played.Count;
	}
}
