/*
 * Menu-scene tests drive the boost shop, the word challenge panel, the sound and music switches
 * and the pause notifier through their public members. Each test first calls Play.Level, which
 * clears saved prefs and boost flags, so no test depends on another. Results are read from Data
 * values, PlayerPrefs, UI texts and the Host.played log of sounds, animations and native calls.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void BoostShopChargesTheCostAndTheBoostsReachTheRun()
	{
		Play.Level("Menu");
		Data.SetValue("coin", 700);
		Boost boost = Object.FindObjectOfType<Boost>();
		// Deactivating and reactivating the shop after the coin value changes is what makes
		// txtCoin show the 700 checked below.
		boost.gameObject.SetActive(false);
		boost.gameObject.SetActive(true);
		// Equip numbers are one-based: boost 2 is items child 1 and boost 4 is child 3, as the
		// activeSelf checks below show.
		boost.Equip(2);
		boost.Equip(5);
		Play.Seconds(0.1f);
		Assert.Equal("700", boost.txtCoin.text);
		// Boosts 2 and 5 together are expected to cost 600.
		Assert.Equal("600", boost.txtCost.text);
		Assert.True(boost.items.GetChild(1).GetChild(1).gameObject.activeSelf);
		Assert.False(boost.items.GetChild(1).GetChild(0).gameObject.activeSelf);
		Assert.False(boost.items.GetChild(3).GetChild(1).gameObject.activeSelf);

		boost.Play();
		// Playing charges the cost: 700 - 600 leaves 100.
		Assert.Equal(100, Data.GetValue("coin"));
		Assert.True(Boost.loadAnimation);
		Play.Seconds(0.1f);
		Assert.Equal(1, Application.loadedLevel);
		// Equipped boost 2 and boost 5 reach the loaded run as boostPower and 150 health, while
		// boostMotor stays off.
		Assert.True(Player.instance.boostPower);
		Assert.False(Player.instance.boostMotor);
		Assert.Equal(150, Player.instance.health);
	}

	[Fact]
	public void EquipOutsideOneToFiveTogglesDoublecoinAndTooFewCoinsOpenTheCoinShop()
	{
		Play.Level("Menu");
		Boost boost = Object.FindObjectOfType<Boost>();
		// A number outside 1 to 5 sets the static doublecoin flag instead of a shop item.
		boost.Equip(7);
		Assert.True(Boost.doublecoin);
		boost.Play();
		Play.Seconds(0.1f);
		// With 0 coins, Play opens the coin shop, charges nothing and stays on level 0.
		Assert.True(Object.FindObjectOfType<MainMenu>().panelCoinShop.activeSelf);
		Assert.Equal(0, Data.GetValue("coin"));
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void TheChallengePanelStartsAWordWithItsClockAndCloses()
	{
		Play.Level("Menu");
		GameObject panel = Play.Find<Challenge>();
		Challenge challenge = panel.GetComponent<Challenge>();
		panel.SetActive(true);
		string word = PlayerPrefs.GetString("challenges");
		Assert.NotEqual("", word);
		// Opening the panel stamps the challenge start with TimeStarmission.
		Assert.Equal(ExtensionMethods.TimeStarmission(), Data.GetValue("starchallenges"));
		Data.SetValue("progress", 2);
		Play.Seconds(0.1f);
		// The first progress letters (here 2) are coloured and the rest are plain.
		Assert.Equal("<color=#ffaa00ff>" + word.Substring(0, 2) + "</color>" + word.Substring(2), challenge.characters.text);
		// Hours match [01][0-9], so the remaining time is expected to stay under 20 hours.
		Assert.Matches("^End in <color=#ffaa00ff>[01][0-9]:[0-5][0-9]:[0-5][0-9]</color>$", challenge.timeLeft.text);
		challenge.Close();
		Assert.False(panel.activeSelf);
	}

	[Fact]
	public void ACompletedWordShowsTheClosedViewAndTwelveHoursLaterANewWordStarts()
	{
		Play.Level("Menu");
		PlayerPrefs.SetString("challenges", "TANK");
		// Progress 4 equals the length of "TANK", so the word counts as complete.
		Data.SetValue("progress", 4);
		Data.SetValue("starchallenges", ExtensionMethods.TimeCurrent() - 3600);
		GameObject panel = Play.Find<Challenge>();
		panel.SetActive(true);
		Play.Seconds(0.1f);
		Assert.False(panel.transform.GetChild(1).gameObject.activeSelf);
		Assert.True(panel.transform.GetChild(2).gameObject.activeSelf);
		// Started an hour ago, the next word is about 11 hours off, so the countdown begins with
		// "1".
		Assert.StartsWith("New challenge star in <color=#ffaa00ff>1", panel.transform.GetChild(2).GetChild(0).GetComponent<UnityEngine.UI.Text>().text);
		// TimeToString does not wrap hours at 24.
		Assert.Equal("25:00:00", ExtensionMethods.TimeToString(90000));

		panel.SetActive(false);
		// One second past 12 hours makes CheckNewChallenges reset progress and restart the clock.
		Data.SetValue("starchallenges", ExtensionMethods.TimeCurrent() - 12 * 3600 - 1);
		panel.GetComponent<Challenge>().CheckNewChallenges();
		Assert.Equal(0, Data.GetValue("progress"));
		Assert.Equal(ExtensionMethods.TimeStarmission(), Data.GetValue("starchallenges"));

		// A word started late in December and opened in the new year starts afresh too.
		Data.SetValue("progress", 3);
		Data.SetValue("starchallenges", 366 * 86400 + 43200);
		panel.SetActive(true);
		Play.Seconds(0.1f);
		Assert.Equal(0, Data.GetValue("progress"));
		Assert.Matches("^End in <color=#ffaa00ff>[01][0-9]:", panel.GetComponent<Challenge>().timeLeft.text);
	}

	[Fact]
	public void SoundAndMusicStayOnUntilSwitchedOffAndSilenceMutesPlayClip()
	{
		Play.Level("Menu");
		Assert.True(ExtensionMethods.Sound());
		Assert.True(ExtensionMethods.Music());
		ExtensionMethods.Music(false);
		Assert.False(ExtensionMethods.Music());
		// Switching music off does not silence button sounds.
		Object.FindObjectOfType<Boost>().Equip(1);
		Assert.Equal(new[] { "sound button" }, Host.played);

		// Sound is switched off and the level reloaded through Host rather than Play.Level, so the
		// setting survives the load.
		ExtensionMethods.Sound(false);
		Host.LoadLevel("Menu");
		Host.played.Clear();
		Object.FindObjectOfType<Boost>().Equip(1);
		Assert.Empty(Host.played);
	}

	[Fact]
	public void PausingSchedulesATenMinuteReminderAndResumingOneADayLater()
	{
		Play.Level("Menu");
		GameObject notifier = Play.Find<PushNoti>();
		notifier.SendMessage("OnApplicationPause", true);
		notifier.SendMessage("OnApplicationPause", false);
		Assert.Equal(2, Host.played.Count);
		Assert.Contains(".sendNotification(", Host.played[0]);
		Assert.EndsWith(", 600)", Host.played[0]);
		Assert.EndsWith(", 86400)", Host.played[1]);
		Assert.Equal(Host.played[0].Split(", ")[0], Host.played[1].Split(", ")[0]);
	}
}
