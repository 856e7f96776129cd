using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One short test a job of jobs.md, played through the example host.
public class JobTests
{
	[Fact]
	public void Job01_LaunchReadsSavedProgressAndHidesTheBanner()
	{
		Game.Reset();
		// GetTempFileName creates the file empty, and the line written next uses the tab-separated
		// type, key and value layout that PlayerPrefs loads.
		Engine.PrefsFile = Path.GetTempFileName();
		File.WriteAllText(Engine.PrefsFile, "String\tStageController_StagesUnlocked\t111100\n");
		Game.Launch();
		Assert.True(Game.Printed("scene: MainMenu") && Game.Printed("ads: banner hidden True"));
		Assert.True(StageController.Instance.IsStageUnlocked(2));
		// The assertion that follows expects quitting to write the prefs back to this same file.
		Engine.Quit();
		Assert.Contains("StageController_StagesUnlocked\t111100", File.ReadAllText(Engine.PrefsFile));
	}

	[Fact]
	public void Job02_StageSelectOpensUnlockedStagesAndOffersTheUnlock()
	{
		Player player = Game.Menu("tap Play", "tap Jungle", "answer Unlock", "wait 3", "tap Jungle", "answer Unlock");
		Assert.True(Game.Named("JungleItem").transform.GetChild(0).renderer.enabled);
		Assert.True(Game.Printed("alert: This stage is locked!") && Game.Printed("billing: purchase stagesunlocked"));
		player.Do("tap City");
		Assert.Equal("LevelSelect", Game.Panel());
		// The stage-name sprite must be on the City animation, which shows that SetLevels took the
		// tapped stage.
		Assert.Equal("City", Game.Find<SetLevels>().m_stageName.GetComponent<PackedSprite>().curAnimName);
	}

	[Fact]
	public void Job03_LevelSelectShowsTilesAndLoadsAnUnlockedLevel()
	{
		Game.Reset();
		// These are saved before Launch so that level select reads them; the key City0 belongs to
		// the first City level, shown on the tile named Level1.
		PlayerPrefs.SetFloat("City0Time", 12.345f);
		PlayerPrefs.SetInt("City0Stars", 2);
		Player player = Game.Launch();
		player.Do("tap Play");
		player.Do("tap City");
		player.Do("tap ShowTime");
		Transform tile = Game.Named("Level1").transform;
		// Two stars light the first two of the three star sprites and leave the third at None.
		Assert.Equal("Got Got None", string.Join(" ", Enumerable.Range(0, 3).Select(i => tile.GetChild(i).GetComponent<PackedSprite>().curAnimName)));
		// 12.345 is shown rounded to two decimals, as 12.35.
		Assert.Equal("12.35", tile.GetChild(5).GetComponent<SpriteText>().Text);
		Assert.True(Game.Named("Level2").transform.GetChild(3).renderer.enabled);
		player.Do("tap Level2");
		Assert.True(Game.Printed("alert: This stage is locked!"));
		player.Do("tap Level1");
		// NextLevel is not on screen during play, so the tap is refused and City2 must not load.
		player.Do("tap NextLevel");
		player.Do("wait 3");
		Assert.True(Game.Printed("no button NextLevel shown") && !Game.Printed("scene: City2"));
		Assert.Equal("GamePanel", Game.Panel());
	}

	[Fact]
	public void Job04_KeysButtonsAndTouchesSteer()
	{
		// Stage 0 at index 2 is the third City level, which the HUD shows as Level: 3.
		Player player = Game.Level(0, 2);
		Transform heli = Game.Find<Helecopter>().transform;
		player.Do("hold LiftButton 15");
		Assert.True(heli.position.y > 7.0f);
		player.Do("hold Space D 15");
		Assert.InRange(heli.position.z, 4.5f, 5.0f);
		player.Do("screen 800");
		player.Do("touch 300 50 15");
		Assert.InRange(heli.position.z, 9.0f, 10.0f);
		Assert.Equal("Level: 3", Game.Named("Level").GetComponent<SpriteText>().Text);
		Assert.StartsWith("Time: 1.", Game.Named("Time").GetComponent<SpriteText>().Text);
	}

	[Fact]
	public void Job05_WinningStoresTheTimeUnlocksAndPays()
	{
		Game.Reset();
		// Twenty other City levels get 20.0 each; with the new 17.8 they sum to the 417.8 posted
		// to leaderboard 0.
		for (int i = 1; i < 21; i++)
			PlayerPrefs.SetFloat("City" + i + "Time", 20.0f);
		StageController.Instance.UnlockAllStages();
		Player player = Game.Level(0, 0, Game.Launch());
		// At speed 10 the flight takes 178 / 10 = 17.8 seconds, and the best time, the three stars
		// and the reward of 100 are checked against that.
		Game.FlyToEnd(player, 10.0f);
		Assert.Equal("WinPanal", Game.Panel());
		Assert.Equal(17.8f, StageController.Instance.GetBestTime(0), 1);
		Assert.Equal(3, StageController.Instance.GetLevelStars(0));
		Assert.Equal(100, DallaVo.CurrencyManager.GetCurrency());
		Assert.True(Game.Named("StarThree").renderer.enabled);
		// Sound 3 is the third AudioSource on the copied EndSounds object; the (Clone) suffix
		// comes from Instantiate.
		Assert.True(Game.Printed("sound 3 of EndSounds(Clone)") && Game.Printed("leaderboard 0: 417.8"));
	}

	[Fact]
	public void Job06_ABubbleShieldTakesOneCrashThenTheLosePanelShowsOnce()
	{
		Player player = Game.Level(0, 0);
		// The shield is marked as bought directly on the shop singleton after the level loads,
		// without spending coins.
		DallaVo.SingletonBase<DallaVo.ShopController>.Instance.purchasedItem("BubbleShield").purchased = true;
		// Through the floor on the shield, then back up into it from below.
		player.Do("hold Space 1");
		player.Do("wait 100");
		Assert.True(Game.Find<Helecopter>().GetAlive());
		player.Do("hold Space 60");
		player.Do("wait 30");
		// Counting exact lines checks that the lose panel is shown only once, even though play
		// goes on after the crash.
		Assert.Equal(1, Engine.Output.Count(l => l == "panel: LosePanal"));
		// Sound 4 is the fourth AudioSource of EndSounds, not the third one that the win plays.
		Assert.True(Game.Printed("sound 4 of EndSounds(Clone)"));
	}

	[Fact]
	public void Job07_AfterALevelThePlayerMovesOn()
	{
		// Index 20 is the last City level, so NextLevel leads to the ChangeStage panel rather than
		// to another level.
		Player player = Game.Level(0, 20);
		Game.FlyToEnd(player, 10.0f);
		player.Do("tap BubbleShopButton");
		player.Do("tap CloseButton");
		Assert.Equal("WinPanal", Game.Panel());
		player.Do("tap NextLevel");
		Assert.Equal("ChangeStage", Game.Panel());
		player.Do("tap GoToNextStage");
		player.Do("wait 3");
		Assert.True(Game.Printed("scene: Jungle1") && StageController.Instance.IsStageUnlocked(1));
		player.Do("hold Space 1");
		player.Do("wait 60");
		player.Do("tap TryAgain");
		player.Do("wait 3");
		// Jungle1 is loaded twice, once by the stage change and again by TryAgain.
		Assert.Equal(2, Engine.Output.Count(l => l == "scene: Jungle1"));
		player.Do("tap PauseButton");
		player.Do("tap MainMenuButton");
		player.Do("wait 3");
		Assert.Equal("MainMenu", Game.Panel());
	}

	[Fact]
	public void Job08_ASkipUnlocksAndLoadsTheNextLevel()
	{
		// Index 4 loads City5, so skipping it must load City6 and unlock index 5.
		Player player = Game.Level(0, 4);
		player.Do("hold Space 1");
		player.Do("wait 60");
		Assert.Equal("3", Game.Named("SkipNumber").GetComponent<SpriteText>().Text);
		player.Do("tap SkipButton");
		player.Do("answer Skip level");
		player.Do("wait 3");
		Assert.True(Game.Printed("scene: City6") && StageController.Instance.IsLevelUnlocked(0, 5));
		// One skip is spent from the three shown.
		Assert.Equal(2, SkipController.Instance.NumSkips);
		// Replaying the same level with the same player keeps the skip count; now the skip offer
		// must be hidden and NextLevel shown.
		Game.Level(0, 4, player);
		player.Do("hold Space 1");
		player.Do("wait 60");
		Assert.False(Game.Named("Skips").active);
		Assert.True(Game.Named("NextLevel").renderer.enabled);
		// With no skips left, the skip button must ask to buy ten more.
		SkipController.Instance.NumSkips = 0;
		Game.Level(0, 5, player);
		player.Do("hold Space 1");
		player.Do("wait 60");
		player.Do("tap SkipButton");
		Assert.True(Game.Printed("alert: Buy Skips | Purchase 10 Skips?"));
	}

	[Fact]
	public void Job09_TheBlasterFiresBothRocketsAndOneDestroysTheBaddie()
	{
		Game.Reset();
		// The blaster is bought before Launch so that the level is set up with it.
		DallaVo.SingletonBase<DallaVo.ShopController>.Instance.purchasedItem("BaddieBlaster").purchased = true;
		Player player = Game.Level(0, 0, Game.Launch());
		player.Do("tap BlasterButton");
		player.Do("tap BlasterButton");
		player.Do("wait 60");
		// Named gives null once an object is destroyed, because Destroy removes it from Engine's
		// list.
		Assert.Null(Game.Named("Baddie"));
		Assert.Null(Game.Named("LeftRocket"));
		// The left rocket is gone, while the right one flies on past z 40.
		Assert.True(Game.Named("RightRocket").transform.position.z > 40.0f);
		Assert.False(Game.Named("BlasterButton").active);
	}

	[Fact]
	public void Job10_TheShieldCostsCoinsAndTheCoinShopGoesToBilling()
	{
		Player player = Game.Level(0, 0);
		player.Do("hold Space 1");
		player.Do("wait 60");
		player.Do("tap BubbleShopButton");
		player.Do("tap BuyBubbleButton");
		player.Do("answer Buy coins");
		Assert.Equal("CoinShop", Game.Panel());
		player.Do("tap Buy10ThousandCoins");
		player.Do("wait 3");
		player.Do("tap Buy10ThousandCoins");
		player.Do("wait 3");
		Assert.True(Game.Printed("billing: purchase 10000coins") && Game.Printed("alert: Purchase | Purchase failed!"));
		// 450 coins are granted directly, and buying the shield must leave 50, so the shield costs
		// 400.
		DallaVo.CurrencyManager.AddCurrency(450);
		player.Do("tap BackButton");
		player.Do("tap BubbleShopButton");
		Assert.Equal("450", Game.Named("Coins").GetComponent<SpriteText>().Text);
		player.Do("tap BuyBubbleButton");
		Assert.Equal(50, DallaVo.CurrencyManager.GetCurrency());
		Assert.True(DallaVo.SingletonBase<DallaVo.ShopController>.Instance.purchasedItem("BubbleShield").purchased);
	}

	[Fact]
	public void Job11_SharingFillsInTheLevelAndTime()
	{
		Player player = Game.Menu("tap ShareButton", "tap FeedbackButton", "tap StatusButton");
		// The menu e-mail has an empty recipient, which is why two spaces follow "to".
		Assert.True(Game.Printed("e-mail composer: to  | " + CopyScript.menuEmailSubject) && Game.Printed("e-mail composer: to feedback@"));
		Assert.Equal(CopyScript.menuTwitterStatus, Game.Named("StatusText").GetComponent<SpriteText>().Text);
		PlayerPrefs.SetFloat("City2Time", 15.5f);
		Game.Level(0, 2, player);
		Game.FlyToEnd(player, 8.0f);
		player.Do("tap ShareSwitch");
		player.Do("tap EmailButton");
		// 15.5 is City2's saved time, better than the 178 / 8 = 22.25 seconds just flown, so the
		// shared text must carry the best time.
		Assert.True(Game.Printed("I flew City level 2 in 15.5 seconds"));
	}

	[Fact]
	public void Job12_OptionsPauseSoundAndQuit()
	{
		Player player = Game.Level(0, 0);
		player.Do("tap PauseButton");
		// Pausing stops game time by setting timeScale to 0, and Unpause puts it back to 1.
		Assert.Equal(0.0f, Time.timeScale);
		player.Do("tap SoundOn");
		Assert.Equal(1, PlayerPrefs.GetInt("SoundOn"));
		Assert.False(Game.Named("SoundOn").active);
		player.Do("tap Unpause");
		Assert.Equal(1.0f, Time.timeScale);
		player.Do("pause");
		Assert.Equal("Options", Game.Panel());
		player.Do("resume");
		Assert.True(Game.Printed("offers: tap points asked"));
		// The first Escape must leave Options for the main menu, and the second, answered Yes,
		// quits.
		player = Game.Menu("tap OptionsButton", "hold Escape 1", "hold Escape 1", "answer Yes");
		Assert.Equal("MainMenu", Game.Panel());
		Assert.True(Engine.Quitted);
	}

	[Fact]
	public void Job13_ShopsAndStageSelectShowTheBannerAndTheMenuHidesIt()
	{
		Game.Menu("tap CoinShopButton");
		// Last picks the most recent ad state, since earlier screens print their own.
		Assert.Equal("ads: hidden False", Engine.Output.Last(l => l.StartsWith("ads: hidden")));
		Assert.True(Game.Named("iPadAd").renderer.enabled);
		Game.Menu("tap Play", "hold Escape 1");
		Assert.Equal("ads: hidden True", Engine.Output.Last(l => l.StartsWith("ads: hidden")));
	}

	[Fact]
	public void Job14_FeatureAdsAreFetchedAndPicked()
	{
		// The temporary root holds a folder for the host with the file for the path inside it, the
		// layout WWW reads, so the feature-ad request finds this file.
		string root = Directory.CreateTempSubdirectory().FullName;
		Directory.CreateDirectory(Path.Combine(root, "nads.dallavo.com"));
		File.WriteAllText(Path.Combine(root, "nads.dallavo.com", "featureadsurl.php"), "<feature_ads_response><item><app>Rotor</app><app_id>7</app_id>"
			+ "<image_url>rotor.png</image_url><click_url>http://localhost/rotor</click_url><chance>3</chance></item></feature_ads_response>");
		Environment.SetEnvironmentVariable("WWW_ROOT", root);
		try
		{
			Game.Menu();
		}
		finally
		{
			// WWW_ROOT is cleared even when the menu fails, so later tests make no file lookups.
			Environment.SetEnvironmentVariable("WWW_ROOT", null);
		}
		NADSItem ad = Game.Find<NADSManager>().ads.Single();
		Assert.Equal("7 rotor.png 3", ad.app_id + " " + ad.image_url + " " + ad.chance);
		Assert.True(Game.Printed("feature ad: Rotor http://localhost/rotor"));
	}

	[Fact]
	public void Job15_ScoreRecordsShareTheStageKeys()
	{
		Game.Reset();
		ScoreController.Instance.SetBestTime("Jungle", 4, 12.5f);
		ScoreController.Instance.SetNumStars("Jungle", 4, 2);
		StageController.Instance.CurrentStage = 1;
		// Stage 1 is Jungle here, so StageController reads the record that ScoreController wrote,
		// and a level with no record reads 0.
		Assert.Equal(12.5f, StageController.Instance.GetBestTime(4));
		Assert.Equal(2, ScoreController.Instance.GetLevelStars("Jungle", 4));
		Assert.Equal(0.0f, ScoreController.Instance.GetBestTime("Jungle", 5));
	}

	[Fact]
	public void Job16_ShopAndLeaderboardPressesAreLoggedAndTheOfferWallOpens()
	{
		Game.Menu("tap TapJoyButton", "tap LeaderboardButton");
		Assert.True(Game.Printed("analytics: Pressed the leaderboard") && Game.Printed("offers: offer wall shown"));
	}
}
