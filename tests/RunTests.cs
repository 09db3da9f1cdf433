/*
 * Gameplay-scene tests run the tutorial, stage timing, wave building, pickups, scoring, combos,
 * missions, death and revive, the letter challenge and flying enemies. Play.Level resets prefs and
 * boost flags, Play.Ahead places a tagged object in the pool a set distance ahead of the hero, and
 * Play.Until and Play.Seconds step 60 frames per second. Outcomes are read from GameController
 * fields, Player state, the popup texts, MissionCTL progress, Data values and the Host.played log.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RunTests
{
	[Fact]
	public void TheTutorialWalksThroughItsStepsOnceThenTheStagesStart()
	{
		Play.Level("GamePlay", tutorialDone: false);
		UnityEngine.UI.Text prompt = Play.Game.ui.txtTutorial;
		Player hero = Player.instance;
		// Each prompt waits for the hero action before it, so the steps must come in this order.
		Assert.True(Play.Until(() => prompt.text == "Tap to jump"));
		hero.Jump();
		Assert.True(Play.Until(() => prompt.text == "Tap tap to double jump"));
		Play.Seconds(1f);
		hero.Jump();
		hero.Jump();
		Assert.True(Play.Until(() => prompt.text == "Tap to attack enemy"));
		// The attack only counts once the tutorial's Enemy1 is the nearest target within reach.
		Assert.True(Play.Until(() => Play.Game.GetNearestEnemy(hero.transform.position, hero.reach)?.name == "Enemy1"));
		hero.Attack();
		Assert.True(Play.Until(() => prompt.text == "Jump & attack"));
		Assert.True(Play.Until(() => Play.Game.GetNearestEnemy(hero.transform.position, hero.reach)?.name == "health"));
		hero.Attack();
		Assert.True(Play.Until(() => prompt.text == "Complete tutorial"));
		Assert.True(Play.Until(() => prompt.text == "Start game"));
		// At "Start game" the tutorial key is briefly removed; it is written back as 1 once
		// istutorial ends.
		Assert.False(PlayerPrefs.HasKey("tutorial"));
		Assert.True(Play.Until(() => !Play.Game.istutorial));
		Assert.Equal(1, PlayerPrefs.GetInt("tutorial"));

		// With the key set, a reload skips the tutorial and scoring starts at once.
		Host.LoadLevel("GamePlay");
		Play.Seconds(0.1f);
		Assert.False(Play.Game.istutorial);
		Assert.True(Play.Game.score > 0f);
	}

	[Fact]
	public void StagesSendWavesAheadUntilTheirTimeRunsOutAndEachNextLastsTenSecondsLonger()
	{
		Play.Level("GamePlay");
		// A fixed seed keeps the spawned waves the same on every run.
		Random.InitState(5);
		Player hero = Player.instance;
		// Large health and both boosts keep the hero alive and let the test watch when each boost
		// is taken away.
		hero.health = 100000;
		hero.boostPower = hero.boostMotor = true;
		Assert.True(Play.Until(() => Play.Game.poolObjects.Count > 0));
		// Waves spawn at least 10 units right of the camera.
		Assert.All(Play.Game.poolObjects, o => Assert.True(o.transform.position.x >= MainCamera.position.x + 10f));
		Assert.False(GameController.hardLV);
		Assert.True(hero.boostPower);

		Play.Seconds(29f);
		Assert.False(GameController.hardLV);
		// The first stage turns hard between 29 and 34 seconds, which ends boostPower but keeps
		// boostMotor.
		Assert.True(Play.Until(() => GameController.hardLV, 5f));
		Assert.False(hero.boostPower);
		Assert.True(hero.boostMotor);

		Assert.True(Play.Until(() => Play.Game.bg[1].activeSelf, 40f));
		float second = Time.time;
		// Reaching the second background fires "trigger nextstage" and ends boostMotor.
		Assert.Contains("trigger nextstage", Host.played);
		Assert.False(hero.boostMotor);
		Assert.True(Play.Until(() => Play.Game.bg[2].activeSelf, 90f));
		// 70 s of waves, each up to 3.2 s past the end, then 4 s between stages.
		Assert.InRange(Time.time - second, 74f, 78f);
	}

	[Fact]
	public void AWaveNeverRepeatsATypeAndPutsTypesSixAndSevenOnTheGround()
	{
		Play.Level("GamePlay", tutorialDone: false);
		Play.Seconds(0.1f);
		// CreateEnemy is private, so it is invoked through reflection.
		MethodInfo createEnemy = typeof(GameController).GetMethod("CreateEnemy", BindingFlags.Instance | BindingFlags.NonPublic);
		string[] types = Play.Game.enemy.Select(e => e.name).ToArray();
		for (int seed = 0; seed < 20; seed++)
		{
			Random.InitState(seed);
			// Deactivating the pool first means only the new wave is counted.
			Play.Game.poolObjects.ForEach(o => o.SetActive(false));
			createEnemy.Invoke(Play.Game, new object[] { 10, 8 });
			GameObject[] wave = Play.Game.poolObjects.Where(o => o.activeSelf && types.Contains(o.name)).ToArray();
			// Eight distinct names among eight enemies means no type repeats.
			Assert.Equal(8, wave.Select(o => o.name).Distinct().Count());
			// -2.5 is the hero's ground height, where it lands after jumping.
			Assert.All(wave.Where(o => o.name == types[6] || o.name == types[7]), o => Assert.Equal(-2.5f, o.transform.position.y));
		}
	}

	[Fact]
	public void KillsScoreByNameAndPickupsTakeEffect()
	{
		Play.Level("GamePlay");
		Play.Seconds(0.1f);
		GameController game = Play.Game;
		Player hero = Player.instance;
		GameObject enemy = Play.Ahead("Enemy1", 2f);
		float score = game.score;
		// One hit on Enemy1 scores 80, raises the revive price to 110 and counts a KILL_GANGSTER
		// kill.
		game.DestroyObject(enemy, 1, 1);
		Assert.False(enemy.activeSelf);
		Assert.Equal(score + 80f, game.score);
		Assert.Equal(new[] { "80" }, Play.Popups());
		Assert.Equal(110, game.ui.priceRevive);
		Assert.Equal(1, MissionCTL.Current.progress[(int)EMission.KILL_GANGSTER]);
		Assert.Contains("sound enemyDie", Host.played);
		// A second kill reuses the inactive death effect in the pool instead of adding another.
		GameObject death = game.poolEffs.Single(e => e.name == "Enemy1 death 1");
		death.SetActive(false);
		game.DestroyObject(Play.Ahead("Enemy1", 2f));
		Assert.Same(death, game.poolEffs.Single(e => e.name == "Enemy1 death 1"));
		Assert.True(death.activeSelf);

		// A coin pickup scatters 10 coins and adds 10 to the run's coins.
		game.DestroyObject(Play.Ahead("Coin", 1f));
		Assert.Equal(10, game.poolObjects.Count(o => o.activeSelf && o.name == "coin"));
		Assert.Equal(10, game.coin);
		hero.health = 40;
		// A health pickup raises 40 to 100.
		game.DestroyObject(Play.Ahead("health", 1f));
		Assert.Equal(100, hero.health);
		// A gun pickup sends 10 sparkles to the gun2 icon, and all of them finish within 10
		// seconds.
		game.DestroyObject(Play.Ahead("Gun2", 1f));
		GameObject[] sparks = game.poolEffs.Where(e => e.name == "Gun sparkle").ToArray();
		Assert.Equal(10, sparks.Length);
		Assert.All(sparks, s => Assert.Same(game.ui.gun2.transform, s.GetComponent<EffGun>().target));
		Assert.True(Play.Until(() => sparks.All(s => !s.activeSelf)));
		game.DestroyObject(Play.Ahead("combo", 1f));
		Assert.True(game.combo.activeSelf);
		Assert.Equal(1, MissionCTL.Current.progress[(int)EMission.USING_COMBO]);
		game.DestroyObject(Play.Ahead("power", 1f));
		Assert.Contains("POWER", Play.Popups());
		game.DestroyObject(Play.Ahead("tank", 1f));
		game.DestroyObject(Play.Ahead("motor", 1f));
		game.DestroyObject(Play.Ahead("coper", 1f));
		Assert.True(hero.isPower && hero.isTank && hero.isMotor && hero.isCopter);
	}

	[Fact]
	public void HitsMultiplyTheScoreAndAComboPopupShowsItsFactor()
	{
		Play.Level("GamePlay");
		GameController game = Play.Game;
		game.DestroyObject(Play.Ahead("combo", 1f));
		// The factor is read from the "COMBO X" popup; for example, factor 2 with a 3-hit kill
		// adds 2 * 240 = 480 and shows "2x240".
		int factor = int.Parse(Play.Popups().Single().Substring("COMBO X".Length));
		float score = game.score;
		game.DestroyObject(Play.Ahead("Enemy1", 1f), 1, 3);
		Assert.Equal(score + 240f * factor, game.score);
		Assert.Contains(factor + "x240", Play.Popups());
	}

	[Fact]
	public void TheNearestTargetAheadWithinReachIsStruck()
	{
		Play.Level("GamePlay");
		Vector3 hero = Player.instance.transform.position;
		// Targets behind the hero or past reach 3 are ignored.
		Play.Ahead("Enemy1", -1f);
		Play.Ahead("Enemy2", 5f);
		Assert.Null(Play.Game.GetNearestEnemy(hero, 3f));
		Play.Ahead("Enemy3", 2.5f);
		GameObject nearest = Play.Ahead("Enemy4", 1f);
		Assert.Same(nearest, Play.Game.GetNearestEnemy(hero, 3f));
	}

	[Fact]
	public void TheRunScoresAtItsSpeedAndReportsItsTotalsToTheMissions()
	{
		Play.Level("GamePlay");
		GameController game = Play.Game;
		// At the starting speed one second gives about 100 score and 10 distance.
		Play.Seconds(1f);
		Assert.InRange(game.score, 99f, 101f);
		Assert.InRange(game.distance, 9.9f, 10.1f);

		game.DestroyObject(Play.Ahead("combo", 1f));
		float score = game.score;
		Play.Seconds(1f);
		// An active combo at least doubles the score rate.
		Assert.True(game.score - score >= 199f);
		// After one second the combo bar is near 0.8 full, and 4.1 seconds later the combo has
		// ended.
		Assert.InRange(game.combo.transform.GetChild(2).GetComponent<UnityEngine.UI.Image>().fillAmount, 0.7f, 0.9f);
		Play.Seconds(4.1f);
		Assert.False(game.combo.activeSelf);
		score = game.score;
		Play.Seconds(1f);
		Assert.InRange(game.score - score, 99f, 101f);

		Assert.InRange(MissionCTL.Current.progress[(int)EMission.SCORE], 1, (int)game.score);
		Assert.InRange(MissionCTL.Current.progress[(int)EMission.RUN], 1, (int)game.distance);
		Assert.True(PlayerPrefs.GetInt("missionRUN") > 0);
	}

	[Fact]
	public void MissionTotalsKeepTheLargestCountsAddAndBothSurviveALoad()
	{
		Play.Level("GamePlay");
		MissionCTL missions = MissionCTL.Current;
		// SCORE keeps the larger of 500 and 300, while KILL_MOTOR adds 2 + 3.
		missions.AddValue(EMission.SCORE, 500);
		missions.AddValue(EMission.SCORE, 300);
		missions.AddValue(EMission.KILL_MOTOR, 2);
		missions.AddValue(EMission.KILL_MOTOR, 3);
		missions.SaveMission();
		Host.LoadLevel("GamePlay");
		Assert.Equal(500, MissionCTL.Current.progress[(int)EMission.SCORE]);
		Assert.Equal(5, MissionCTL.Current.progress[(int)EMission.KILL_MOTOR]);
	}

	[Fact]
	public void TheHeroRunsJumpsTwiceAndStrikesInARowForACombo()
	{
		// The tutorial's first enemy comes only seconds after the jumps, far ahead.
		Play.Level("GamePlay", tutorialDone: false);
		Player hero = Player.instance;
		float x = hero.transform.position.x;
		Play.Seconds(1f);
		// The hero runs about 6 units per second.
		Assert.InRange(hero.transform.position.x - x, 5.9f, 6.1f);
		hero.Jump();
		Play.Seconds(0.3f);
		float height = hero.transform.position.y;
		Assert.True(height > -2.5f);
		hero.Jump();
		Play.Seconds(0.3f);
		Assert.True(hero.transform.position.y > height);
		Play.Seconds(2f);
		// After two jumps the hero is back on the ground at -2.5 within 2 seconds.
		Assert.Equal(-2.5f, hero.transform.position.y);

		GameObject first = Play.Ahead("Enemy1", 1f), second = Play.Ahead("Enemy2", 2f);
		hero.Attack();
		hero.Attack();
		Assert.False(first.activeSelf || second.activeSelf);
		// Two attacks in a row kill both enemies and show "2 HITS".
		Assert.Contains("2 HITS", Play.Popups());
		// An attack with nothing in reach comes between, and the next kill adds exactly 120.
		hero.Attack();
		Play.Ahead("Enemy3", 1f);
		float score = Play.Game.score;
		hero.Attack();
		Assert.Equal(score + 120f, Play.Game.score);
	}

	[Fact]
	public void TheFirstDeathOffersAPaidReviveAndTheNextEndsTheRun()
	{
		Play.Level("GamePlay");
		GameController game = Play.Game;
		Player hero = Player.instance;
		Play.Seconds(1f);
		// Bank coins 250 and run coins 30 show which total pays for the revive and which is added
		// at game over.
		Data.SetValue("coin", 250);
		game.coin = 30;
		hero.TakeDame(100);
		Assert.Equal(0, hero.health);
		Play.Seconds(1f);
		// After death the run slows to about 3, stops by 2.5 seconds, and spawns nothing while the
		// revive panel waits.
		Assert.InRange(game.speed, 2.9f, 3.1f);
		Play.Seconds(1.5f);
		Assert.Equal(0f, game.speed);
		Assert.Contains("animation ReiveOpen", Host.played);
		GameObject[] shown = game.poolObjects.Where(o => o.activeSelf).ToArray();
		Play.Seconds(5f);
		Assert.Empty(game.poolObjects.Where(o => o.activeSelf).Except(shown));

		// The revive costs 100 (250 to 150) and restores health 100 and speed 6.
		game.ui.Revive();
		Assert.Equal(150, Data.GetValue("coin"));
		Assert.Equal(100, hero.health);
		Assert.Equal(6f, game.speed);
		hero.TakeDame(100);
		Play.Seconds(2.5f);
		Assert.True(game.ui.panelGameover.activeSelf);
		Assert.Single(Host.played, p => p == "animation ReiveOpen");
		Assert.Equal(game.score.ToString("N0"), game.gameover.txtScore.text);
		Assert.False(game.gameover.challengeComplete.activeSelf);
		// The revive panel opens only once, and game over adds the run's 30 coins: 150 + 30 = 180.
		Assert.Equal(180, Data.GetValue("coin"));
	}

	[Fact]
	public void ReviveWithTooFewCoinsEndsTheRunAndChargesNothing()
	{
		Play.Level("GamePlay");
		// 99 coins is below the 100 price, so the revive ends the run instead.
		Data.SetValue("coin", 99);
		Player.instance.TakeDame(1000);
		Play.Seconds(2.5f);
		Play.Game.ui.Revive();
		Assert.True(Play.Game.ui.panelGameover.activeSelf);
		Assert.Equal(99, Data.GetValue("coin"));
		Assert.Equal(0, Player.instance.health);
	}

	[Fact]
	public void CollectedLettersSpellTheWordAndTheLastPaysAndMarksTheChallenge()
	{
		Play.Level("GamePlay");
		// "TANK" with progress 2 and a clock started now makes "N" the next letter.
		PlayerPrefs.SetString("challenges", "TANK");
		Data.SetValue("starchallenges", ExtensionMethods.TimeStarmission());
		Data.SetValue("progress", 2);
		GameController game = Play.Game;
		game.DestroyObject(Play.Ahead("characters", 1f));
		Assert.Equal(3, Data.GetValue("progress"));
		Assert.Equal("<color=#ffaa00ff>TAN</color>K", game.message.GetComponent<UnityEngine.UI.Text>().text);
		Assert.Contains("N", Play.Popups());
		// Letters before the last pay no coins.
		Assert.Equal(0, Data.GetValue("coin"));
		Assert.False(game.gameover.completeChallenges);

		game.DestroyObject(Play.Ahead("characters", 1f));
		Assert.Contains("K", Play.Popups());
		// The last letter pays 1000 coins, marks the challenge complete and counts it for the
		// CHALLENGES mission.
		Assert.Equal(1000, Data.GetValue("coin"));
		Assert.True(game.gameover.completeChallenges);
		Assert.Equal(1, MissionCTL.Current.progress[(int)EMission.CHALLENGES]);
	}

	[Fact]
	public void GasAndRocketsFlyAtTheHeroHurtItAndFallToItsStrike()
	{
		// While the tutorial waits for the first tap, no waves come.
		Play.Level("GamePlay", tutorialDone: false);
		GameController game = Play.Game;
		Player hero = Player.instance;
		// The gas enemy (enemy[4]) flies toward a point 2 ahead of the hero; its slope must match
		// that aim to 3 decimals, and its sprite is tilted.
		GameObject gas = Object.Instantiate(game.enemy[4]);
		Vector3 start = hero.transform.position + new Vector3(8f, 1f);
		Vector3 aim = hero.transform.position + Vector3.right * 2f;
		gas.transform.position = start;
		gas.SetActive(true);
		Play.Seconds(0.1f);
		Vector3 flown = gas.transform.position - start;
		Assert.Equal((aim - start).y / (aim - start).x, flown.y / flown.x, 3);
		Assert.NotEqual(0f, gas.transform.eulerAngles.z);
		Assert.True(Play.Until(() => !gas.activeSelf, 2f));
		// The hit costs 10 health and leaves an active gas cloud behind.
		Assert.Equal(90, hero.health);
		Assert.Contains(Host.objects, o => o.name == "Gas cloud(Clone)" && o.activeSelf);

		GameObject rocket = Object.Instantiate(game.enemy[7]);
		rocket.transform.position = hero.transform.position + Vector3.right * 2.5f;
		// The rocket is added to the pool so GetNearestEnemy finds it at 2.5 ahead, within reach.
		game.poolObjects.Add(rocket);
		rocket.SetActive(true);
		float score = game.score;
		hero.Attack();
		Assert.False(rocket.activeSelf);
		// Striking the rocket scores 150 and plays the rocket sound.
		Assert.Equal(score + 150f, game.score);
		Assert.Contains("sound rocket", Host.played);
	}
}
