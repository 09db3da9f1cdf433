// The two levels as the host lays them out in place of the Unity scenes: blank placeholder objects,
// with no art, named and wired as the game's scripts expect. The tests build them the same way.
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder makes its objects through Obj, and the GameObject constructor puts every one of
/// them in Host.objects. Prefab and Template take objects back out of that list, so they serve only
/// as templates that the game copies.
/// </summary>
public static class Levels
{
	/// <summary>
	/// Must run before Host.LoadLevel, which looks a level up by name in this table; the number
	/// becomes Application.loadedLevel once the level is built.
	/// </summary>
	public static void Register()
	{
		Host.AddLevel("Menu", 0, Menu);
		Host.AddLevel("GamePlay", 1, GamePlay);
	}

	static void Menu()
	{
		MainMenu menu = Obj("MainMenu").AddComponent<MainMenu>();
		// The coin shop is a single label that MainMenu.MoreCoin shows. The builders run while
		// Host.loading is set, so hiding the label here only clears its flag and calls no
		// OnDisable.
		menu.panelCoinShop = Label("Coin shop", null, "buy coins").gameObject;
		menu.panelCoinShop.SetActive(false);
		GameObject panel = Obj("Boost");
		Boost boost = panel.AddComponent<Boost>();
		boost.menu = menu;
		boost.items = Obj("Items", panel.transform).transform;
		// Each boost slot is named after its item and holds two Text children, both with the
		// item's name, told apart only by their order and their text, "off" then "on".
		foreach (string item in new[] { "doublecoin", "superpower", "shortgun", "motor", "moreHealth" })
		{
			Transform slot = Obj(item, boost.items).transform;
			Label(item, slot, "off");
			Label(item, slot, "on");
		}
		boost.txtCoin = Label("Wallet", panel.transform);
		boost.txtCost = Label("Cost", panel.transform);
		boost.txtProgress = Label("Loading", panel.transform);
		boost.go = Obj("Go", panel.transform).AddComponent<Button>();
		// An empty array, so Boost is given no skeleton assets.
		boost.skeletonDataAssets = new SkeletonDataAsset[0];
		// The menu's challenge panel is built hidden and is not wired to anything here; the host's
		// "challenge" command finds it by its Challenge component.
		ChallengePanel();
		Common();
	}

	static void GamePlay()
	{
		// The camera stands at x 3 and the hero at x 0, so MainCamera.Start takes an offset of 3 -
		// 0 = 3 and keeps the camera 3 units ahead of the hero.
		Transform screen = Obj("Main Camera", null, 3f, 0f).transform;
		screen.gameObject.AddComponent<MainCamera>();
		GameObject hero = Obj("Hero", null, 0f, -2.5f);
		hero.AddComponent<Player>();
		// A default radius of 0.5, so Host's trigger check meets another default collider within 1
		// unit.
		hero.AddComponent<Collider2D>();

		// The panels below hang under the camera at local x 0, so they move with it and always
		// fall inside Program.Show's 12-unit window.
		UIControler ui = Obj("Canvas").AddComponent<UIControler>();
		ui.txtTutorial = Label("Tutorial", screen);
		ui.panelRevive = Obj("Revive", screen);
		ui.panelRevive.AddComponent<Animation>();
		ui.panelNextStage = Label("Next stage", screen, "stage clear").gameObject;
		ui.panelNextStage.AddComponent<Animator>();
		ui.panelNextStage.SetActive(false);
		ui.panelGameover = Obj("Game over", screen);
		GameOver gameover = ui.panelGameover.AddComponent<GameOver>();
		gameover.txtScore = Label("Score", ui.panelGameover.transform);
		gameover.txtDistance = Label("Distance", ui.panelGameover.transform);
		gameover.challengeComplete = Label("Challenge", ui.panelGameover.transform, "complete").gameObject;
		// Hidden during loading, so LoadLevel's Wake skips it; GameOver.OnEnable, which adds the
		// run's coins to the wallet, runs only when the panel is later shown.
		ui.panelGameover.SetActive(false);
		ui.gun1 = Obj("Gun1 icon", screen);
		ui.gun2 = Obj("Gun2 icon", screen);
		ui.gun3 = Obj("Gun3 icon", screen);
		// A revive costs 100 coins from the stored wallet at the start of a run.
		ui.priceRevive = 100;

		GameController game = Obj("GameController").AddComponent<GameController>();
		game.m = Obj("Missions").AddComponent<MissionCTL>();
		game.ui = ui;
		game.gameover = gameover;
		game.challenge = ChallengePanel();
		game.bg = new[] { Obj("Background 1", screen), Obj("Background 2", screen), Obj("Background 3", screen) };
		// Only the first background stays active; Program.Show prints the name of the first active
		// one.
		game.bg[1].SetActive(false);
		game.bg[2].SetActive(false);
		Text message = Label("Message", screen);
		// The Message component writes to the Text on its own object.
		message.gameObject.AddComponent<Message>().text = message;
		game.message = message.gameObject;
		game.combo = Obj("Combo", screen);
		Label("Combo", game.combo.transform);
		Obj("Frame", game.combo.transform);
		// The combo bar's Image starts with a fillAmount of 1.
		Obj("Bar", game.combo.transform).AddComponent<Image>();
		game.combo.SetActive(false);
		game.hand = Label("Hand", screen, "tap here").gameObject;
		game.hand.SetActive(false);
		// Player moves speed * deltaTime each frame, so at 1/60 s a frame the hero advances 0.1
		// unit.
		game.speed = 6f;
		game.poolObjects = new List<GameObject>();
		game.poolEffs = new List<GameObject>();

		// enemy[0] is the tutorial's Enemy1; Gas and Rocket fly at the hero.
		game.enemy = new[] { "Enemy1", "Enemy2", "Enemy3", "Enemy4", "Gas", "enemy6", "EnemyMoto", "Rocket", "Enemy5", "CH1" }
			.Select(n => Prefab(n, "Enemy")).ToArray();
		GameObject gas = Prefab("Gas cloud");
		// Shown again after Prefab hid it, so copies of the gas cloud start active, while the
		// template itself stays out of Host.objects.
		gas.SetActive(true);
		// enemy[4] and enemy[7] are Gas and Rocket. Components added to a template are copied by
		// Instantiate, so every copy gets its own Bullet and collider.
		foreach (GameObject flying in new[] { game.enemy[4], game.enemy[7] })
		{
			flying.AddComponent<Bullet>().effGas = gas;
			flying.AddComponent<Collider2D>();
		}
		game.onewayPlatform = Prefab("Platform");
		game.onewayPlatform2 = Prefab("Platform2");
		game.coinObj = Prefab("coin");
		game.coins = new[] { CoinGroup("Coins 1"), CoinGroup("Coins 2") };
		// Items are struck to be collected, so they are tagged as enemies.
		game.itemHealth = Prefab("health", "Enemy");
		game.itemMotor = Prefab("motor", "Enemy");
		game.itemTank = Prefab("tank", "Enemy");
		game.itemCoper = Prefab("coper", "Enemy");
		game.itemCharacters = Prefab("characters", "Enemy");
		game.itemCombo = Prefab("combo", "Enemy");
		game.itemPower = Prefab("power", "Enemy");
		game.itemCoin = Prefab("Coin", "Enemy");
		game.gun1 = Prefab("Gun1", "Enemy");
		game.gun2 = Prefab("Gun2", "Enemy");
		game.gun3 = Prefab("Gun3", "Enemy");

		// Each death effect has two templates, named with " 0" and " 1".
		game.effEnemy1 = Effects("Enemy1 death");
		game.effEnemy2 = Effects("Enemy2 death");
		game.effEnemy3 = Effects("Enemy3 death");
		game.effEnemy4 = Effects("Enemy4 death");
		game.effEnemyMoto = Effects("EnemyMoto death");
		game.effEnemy6 = Effects("enemy6 death");
		game.effRocket = Prefab("Rocket blast");
		game.effGas = Prefab("Gas blast");
		game.effChain = Prefab("Chain blast");
		game.effHeli = Prefab("Heli blast");
		game.effHealth = Prefab("Health sparkle");
		game.effScore = Prefab("Score popup");
		// Keeps the popup's text out of the level list while leaving it a child, so CopyTree gives
		// each copy of the popup its own label.
		Template(Label("Score", game.effScore.transform).gameObject);
		game.effMotor = Prefab("Text popup");
		Template(Label("Popup", game.effMotor.transform).gameObject);
		game.effGun = Prefab("Gun sparkle");
		// EffGun's target is left unset on the template.
		game.effGun.AddComponent<EffGun>();
		Common();
	}

	static Challenge ChallengePanel()
	{
		// Built hidden in both levels: a title, a "Running" group with the word and time-left
		// labels, and a "Closed" group whose label starts blank.
		GameObject panel = Obj("Challenge");
		Challenge challenge = panel.AddComponent<Challenge>();
		challenge.txtChallenge = Label("Challenge title", panel.transform);
		Transform running = Obj("Running", panel.transform).transform;
		challenge.characters = Label("Word", running);
		challenge.timeLeft = Label("Time left", running);
		Label("Next challenge", Obj("Closed", panel.transform).transform);
		panel.SetActive(false);
		return challenge;
	}

	static void Common()
	{
		SoundManager sound = Obj("SoundManager").AddComponent<SoundManager>();
		Transform sources = sound.transform;
		sound.button = Obj("button", sources).AddComponent<AudioSource>();
		sound.enemyDie = Obj("enemyDie", sources).AddComponent<AudioSource>();
		sound.enemymotoDie = Obj("enemymotoDie", sources).AddComponent<AudioSource>();
		sound.rocket = Obj("rocket", sources).AddComponent<AudioSource>();
		sound.gas = Obj("gas", sources).AddComponent<AudioSource>();
		sound.enemy6Die = Obj("enemy6Die", sources).AddComponent<AudioSource>();
		sound.ch = Obj("ch", sources).AddComponent<AudioSource>();
		Obj("PushNoti").AddComponent<PushNoti>();
	}

	static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f)
	{
		GameObject gameObject = new GameObject(name);
		// Passing false keeps the local position, so x and y are relative to the parent; for
		// example, a coin at -2 sits 2 units left of its group.
		gameObject.transform.SetParent(parent, false);
		gameObject.transform.localPosition = new Vector3(x, y);
		return gameObject;
	}

	/// <summary>
	/// The text defaults to empty, and Program.Show skips labels with no text.
	/// </summary>
	static Text Label(string name, Transform parent, string text = "")
	{
		Text label = Obj(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	/// <summary>A prefab: kept out of the level, inactive until the game copies it.</summary>
	static GameObject Prefab(string name, string tag = "Untagged")
	{
		// Taken out of the level list; because builders run while Host.loading is set, the
		// SetActive(false) below calls no OnDisable.
		GameObject prefab = Template(Obj(name));
		prefab.tag = tag;
		prefab.SetActive(false);
		return prefab;
	}

	/// <summary>
	/// Once removed, FindObjectOfType, Frame, Triggers and Show no longer see the object; copies
	/// made by Instantiate are added back by the GameObject constructor.
	/// </summary>
	static GameObject Template(GameObject gameObject)
	{
		Host.objects.Remove(gameObject);
		return gameObject;
	}

	static GameObject[] Effects(string name)
	{
		return new[] { Prefab(name + " 0"), Prefab(name + " 1") };
	}

	static GameObject CoinGroup(string name)
	{
		GameObject group = Prefab(name);
		// Three coins at local x -2, 0 and 2 (i * 2 - 2 for i = 0, 1, 2). They are removed like
		// the group, and only a copy of the group brings them into the level.
		for (int i = 0; i < 3; i++) { Template(Obj("coin", group.transform, i * 2f - 2f, 0f)); }
		return group;
	}
}
