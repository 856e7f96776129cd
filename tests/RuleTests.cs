/*
 * Tests for the game's save and reward rules, run through a Game harness and PlayerPrefs. They
 * cover stage and level unlock strings, end-of-level stars and coins, skips, currency, purchase
 * answers, helicopter flight and the ad pick. Most tests first call Game.Reset, Game.Level or
 * Game.Menu, then write PlayerPrefs keys directly and read the results back through the singleton
 * Instances or PlayerPrefs. Game.Printed checks logged lines such as leaderboard posts and alerts,
 * and player.Do feeds held keys or waits.
 */
using System;
using UnityEngine;
using Xunit;

public class StageControllerTests
{
	/// <summary>
	/// An empty save is expected to become the default "100100". A four-character save such as
	/// "0101" gets its two missing stages filled with '0'. A full six-character save is kept as it
	/// is. The expected padded string is read back after Instance is first used.
	/// </summary>
	[Theory]
	[InlineData("", "100100")]
	[InlineData("0101", "010100")]
	[InlineData("111000", "111000")]
	public void SavedStageStringIsPaddedToSixStages(string _saved, string _expected)
	{
		Game.Reset();
		PlayerPrefs.SetString("StageController_StagesUnlocked", _saved);
		Assert.True(StageController.Instance.IsStageUnlocked(0) == (_expected[0] == '1'));
		Assert.Equal(_expected, PlayerPrefs.GetString("StageController_StagesUnlocked"));
	}

	[Fact]
	public void AStageWithABestTimeCountsAsUnlocked()
	{
		Game.Reset();
		// A best time under "Jungle4Time" is expected to turn on stage index 1, so the default
		// "100100" becomes "110100".
		PlayerPrefs.SetFloat("Jungle4Time", 12.0f);
		Assert.NotNull(StageController.Instance);
		Assert.Equal("110100", PlayerPrefs.GetString("StageController_StagesUnlocked"));
	}

	[Fact]
	public void UnlockAndLockAreSavedAsStrings()
	{
		Game.Reset();
		StageController stages = StageController.Instance;
		stages.UnlockLevel(0, 2);
		// Each stage has 21 level slots. UnlockLevel(0, 2) sets only positions 0 and 2. The
		// expected MaxLevelUnlocked of 1, and 21 after UnlockAllStages, both match the length of
		// the unbroken run of '1's from the start.
		Assert.Equal("101000000000000000000", PlayerPrefs.GetString("StageController_levelsUnlocked_stage0"));
		Assert.Equal(1, stages.MaxLevelUnlocked(0));
		stages.LockLevel(0, 0);
		Assert.False(stages.IsLevelUnlocked(0, 0));
		stages.UnlockStage(2);
		stages.LockStage(0);
		// Starting from "100100", unlocking stage 2 and locking stage 0 gives "001100".
		Assert.Equal("001100", PlayerPrefs.GetString("StageController_StagesUnlocked"));
		stages.UnlockAllStages();
		Assert.True(stages.IsLevelUnlocked(3, 20));
		Assert.Equal(21, stages.MaxLevelUnlocked(0));
		Game.Reset();
		// On a fresh instance, the "UnlockedAllStages" key alone is expected to unlock every
		// stage.
		PlayerPrefs.SetString("UnlockedAllStages", "True");
		Assert.True(StageController.Instance.IsStageUnlocked(3));
	}

	[Fact]
	public void NextLevelGoesOnPastLevel17AndWrapsAfterTheLast()
	{
		Game.Reset();
		StageController stages = StageController.Instance;
		stages.CurrentLevel = 17;
		// Advancing from level 17 goes to 18 and unlocks it. Level 20 is the last, so advancing
		// from it wraps to 0.
		stages.NextLevel();
		Assert.Equal(18, stages.CurrentLevel);
		Assert.True(stages.IsLevelUnlocked(0, 18));
		stages.CurrentLevel = 20;
		stages.NextLevel();
		Assert.Equal(0, stages.CurrentLevel);
	}

	[Fact]
	public void IndexesOutOfBoundsThrow()
	{
		Game.Reset();
		StageController stages = StageController.Instance;
		// Valid indexes are stages 0–5 and levels 0–20. Assert.Throws<Exception> passes only when
		// the thrown type is exactly Exception, not a subclass.
		Assert.Throws<Exception>(() => stages.UnlockStage(6));
		Assert.Throws<Exception>(() => stages.LockStage(-1));
		Assert.Throws<Exception>(() => stages.IsLevelUnlocked(0, 21));
		Assert.Throws<Exception>(() => stages.UnlockLevel(6, 0));
		Assert.Throws<Exception>(() => stages.Access(6));
	}

	[Fact]
	public void StageBestGoesToTheLeaderboardOnlyWhenEveryLevelIsTimed()
	{
		Game.Reset();
		StageController stages = StageController.Instance;
		// Levels 0–19 are each timed at 10 s, so the stage does not count as completed until level
		// 20 also has a time.
		for (int i = 0; i < 20; i++)
		{
			stages.UnlockLevel(0, i);
			PlayerPrefs.SetFloat("City" + i + "Time", 10.0f);
		}
		Assert.False(stages.GetLevelsCompleted());
		stages.UnlockLevel(0, 20);
		PlayerPrefs.SetFloat("City20Time", 10.0f);
		Assert.True(stages.GetLevelsCompleted());
		// 21 levels × 10 s gives 210. Improving level 20 to 8 s posts 208. Slowing it to 9 s would
		// total 209, which is worse, so nothing is posted and the saved total stays 208.
		stages.SetStageBest();
		Assert.True(Game.Printed("leaderboard 0: 210.00"));
		PlayerPrefs.SetFloat("City20Time", 8.0f);
		stages.SetStageBest();
		Assert.True(Game.Printed("leaderboard 0: 208.00"));
		PlayerPrefs.SetFloat("City20Time", 9.0f);
		stages.SetStageBest();
		Assert.False(Game.Printed("leaderboard 0: 209.00"));
		Assert.Equal(208.0f, PlayerPrefs.GetFloat("PlayerTotalCityScore"));
	}
}

public class EndingTests
{
	// On a stage past the first, 180 units: under 21 s three stars, under 23 s two, else one.
	[Theory]
	[InlineData(10.0f, 3, 100)]
	[InlineData(8.0f, 2, 50)]
	[InlineData(7.0f, 1, 25)]
	public void StarsAndCoinsFollowTheTime(float _speed, int _stars, int _coins)
	{
		// At the stated 180 units, speed 10 takes 18 s, speed 8 takes 22.5 s and speed 7 takes
		// about 25.7 s.
		Player player = Game.Level(1, 5);
		Game.FlyToEnd(player, _speed);
		Assert.Equal(_stars, StageController.Instance.GetCurrentStars());
		Assert.Equal(_coins, DallaVo.CurrencyManager.GetCurrency());
	}

	[Fact]
	public void TheFirstFourLevelsAlwaysGiveThreeStars()
	{
		// Level 3 of stage 0 at speed 7 takes about 25.7 s and still expects three stars.
		Player player = Game.Level(0, 3);
		Game.FlyToEnd(player, 7.0f);
		Assert.Equal(3, StageController.Instance.GetCurrentStars());
	}

	[Fact]
	public void OnlyAnImprovementIsPaid()
	{
		Player player = Game.Level(1, 5);
		// The first run at speed 7 pays 25. At speed 10 the run pays only the 75 difference up to
		// 100. At speed 8, two stars is no improvement, so nothing is paid and the total stays
		// 100.
		Game.FlyToEnd(player, 7.0f);
		Game.Level(1, 5, player);
		Game.FlyToEnd(player, 10.0f);
		Assert.Equal(75, StageController.Instance.GetCoinsEarned());
		Game.Level(1, 5, player);
		Game.FlyToEnd(player, 8.0f);
		Assert.Equal(0, StageController.Instance.GetCoinsEarned());
		Assert.Equal(100, DallaVo.CurrencyManager.GetCurrency());
	}
}

public class SkipAndCurrencyTests
{
	[Fact]
	public void SkipsStartAtThreeAndAreKept()
	{
		Game.Reset();
		// A fresh start gives 3 skips.
		Assert.Equal(3, SkipController.Instance.NumSkips);
		SkipController.Instance.UseSkip();
		Game.Reset();
		// With "FirstTimePlaying" set to "0", the saved count of 2 is loaded. After AddSkips and
		// one UseSkip, the stored count is expected to be 9.
		PlayerPrefs.SetString("FirstTimePlaying", "0");
		PlayerPrefs.SetInt("NumberOfSkips", 2);
		Assert.Equal(2, SkipController.Instance.NumSkips);
		SkipController.Instance.AddSkips();
		SkipController.Instance.UseSkip();
		Assert.Equal(9, PlayerPrefs.GetInt("NumberOfSkips"));
	}

	[Fact]
	public void SpendingNeedsTheWholeAmount()
	{
		Game.Reset();
		DallaVo.CurrencyManager.AddCurrency(400);
		// Spending exactly the balance is allowed; one more is refused. 400 − 150 leaves 250.
		Assert.True(DallaVo.CurrencyManager.CanSpendCurrency(400));
		Assert.False(DallaVo.CurrencyManager.CanSpendCurrency(401));
		DallaVo.CurrencyManager.RemoveCurrency(150);
		Assert.Equal(250, DallaVo.CurrencyManager.GetCurrency());
	}
}

public class PurchaseManagerTests
{
	/// <summary>
	/// Purchase is called twice with waits between and after. The callers expect a single grant,
	/// for example 10000 coins rather than 20000.
	/// </summary>
	static void Buy(string _product, string _answer)
	{
		Player player = Game.Menu();
		IABAndroid.s_answer = _answer;
		PurchaseManager.Instance.Purchase(_product);
		player.Do("wait 3");
		PurchaseManager.Instance.Purchase(_product);
		player.Do("wait 2");
	}

	[Theory]
	[InlineData("10skips", 0, 10)]
	[InlineData("10000coins", 10000, 3)]
	[InlineData("75000coins", 75000, 3)]
	[InlineData("200000coins", 200000, 3)]
	[InlineData("1000000coins", 1000000, 3)]
	public void APaidAnswerGrantsTheProduct(string _product, int _coins, int _skips)
	{
		Buy(_product, "succeeded");
		Assert.Equal(_coins, DallaVo.CurrencyManager.GetCurrency());
		Assert.Equal(_skips, SkipController.Instance.NumSkips);
		// Every successful product, coins or skips, is expected to set "BoughtAds" to "Bought".
		Assert.Equal("Bought", PlayerPrefs.GetString("BoughtAds"));
	}

	[Fact]
	public void APaidStageUnlockOpensEveryStage()
	{
		Buy("stagesunlocked", "succeeded");
		Assert.True(StageController.Instance.IsStageUnlocked(2));
	}

	[Theory]
	[InlineData("failed", "Purchase failed!")]
	[InlineData("cancelled", "Purchase cancelled")]
	[InlineData("refunded", "Purchase refunded")]
	public void OtherAnswersGrantNothingAndSaySo(string _answer, string _alert)
	{
		Buy("10000coins", _answer);
		// Failed, cancelled and refunded answers each show their own alert, add no coins and leave
		// "BoughtAds" empty.
		Assert.True(Game.Printed("alert: Purchase | " + _alert));
		Assert.Equal(0, DallaVo.CurrencyManager.GetCurrency());
		Assert.Equal("", PlayerPrefs.GetString("BoughtAds"));
	}
}

public class HelecopterTests
{
	[Fact]
	public void ItRestsUntilLiftAndFallsWithoutIt()
	{
		Player player = Game.Level(0, 0);
		Helecopter heli = Game.Find<Helecopter>();
		// Without lift, holding D leaves z at 0. After lifting and holding A, the helicopter is
		// expected below y 5 at negative z. The level timer is compared to one decimal place.
		player.Do("hold D 30");
		Assert.Equal(0.0f, heli.transform.position.z);
		player.Do("hold Space 15");
		player.Do("hold A 30");
		Assert.True(heli.transform.position.y < 5.0f && heli.transform.position.z < 0.0f);
		Assert.Equal(1.5f, heli.GetLevelTime(), 1);
	}

	[Fact]
	public void ACrashRaisesTheLoseFlagOnce()
	{
		Player player = Game.Level(0, 0);
		Helecopter heli = Game.Find<Helecopter>();
		player.Do("hold Space 1");
		// After a short lift and a crash, the lose panel is showing, the lose flag reads false
		// again, and no best time is recorded.
		player.Do("wait 60");
		Assert.False(heli.GetAlive());
		Assert.False(heli.GetLoseScreen());
		Assert.Equal("LosePanal", Game.Panel());
		Assert.Equal(0.0f, StageController.Instance.GetCurrentBestTime());
	}

	[Fact]
	public void LandingWinsAndKeepsOnlyABetterTime()
	{
		Player player = Game.Level(0, 0);
		Game.FlyToEnd(player, 10.0f);
		Helecopter heli = Game.Find<Helecopter>();
		Assert.True(heli.Landed && heli.WinScreen && !heli.GetAlive());
		// The landing stops at z 178 of a 180-unit level, so at speed 10 the best time is 178 / 10
		// = 17.8 s. Speed 9 (about 19.8 s) keeps that best; speed 12 (about 14.8 s) replaces it.
		Assert.Equal(178.0f, heli.transform.position.z);
		Assert.Equal(180.0f, heli.GetLevelDistance());
		float best = StageController.Instance.GetCurrentBestTime();
		Assert.Equal(17.8f, best, 1);
		Game.Level(0, 0, player);
		Game.FlyToEnd(player, 9.0f);
		Assert.Equal(best, StageController.Instance.GetCurrentBestTime());
		Game.Level(0, 0, player);
		Game.FlyToEnd(player, 12.0f);
		Assert.True(StageController.Instance.GetCurrentBestTime() < best);
	}
}

public class NADSManagerTests
{
	static NADSManager WithAds(params int[] _chances)
	{
		Game.Menu();
		NADSManager nads = Game.Find<NADSManager>();
		// The scene's ad list is replaced by items whose chance acts as a pick weight.
		nads.ads = Array.ConvertAll(_chances, c => new NADSItem { chance = c, app = "app" + c });
		return nads;
	}

	[Fact]
	public void ThePickFollowsTheChances()
	{
		// Only the nonzero-chance item may be picked, checked over 20 draws.
		NADSManager nads = WithAds(0, 5, 0);
		for (int i = 0; i < 20; i++)
			Assert.Equal("app5", nads.getAd().app);
		Assert.False(nads.usingDefaultNAD);
	}

	[Fact]
	public void WithNoAdsTheDefaultIsUsed()
	{
		// An empty list falls back to the default ad, whose texture is 512 wide.
		NADSManager nads = WithAds();
		NADSItem ad = nads.getAd();
		Assert.True(nads.usingDefaultNAD);
		Assert.Equal(512, ((Texture2D)ad.texture).width);
	}
}
