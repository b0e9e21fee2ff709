/*
 * Tests how a run ends in the Game scene. Each test flies with FlightTest's set-up and forces an
 * ending: it empties the fuel, puts a hazard at the bunny or moves the bunny out of view. It then
 * advances engine time and checks the printed lines, the save file, PlayerPrefs and the objects.
 * Out keeps everything printed since the test began, so counts of markers show how often something
 * happened over the whole test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameOverTests : FlightTest {

	/// <summary>Ends the run by emptying the fuel and lets the panel come in.</summary>
	void RunOutOfFuel() {
		M.currentFuel = 0;
		Engine.Run(2);
	}

	[Fact]
	public void OutOfFuelShowsTheMessageThenTheScoreBanksCoinsOnceAndKeepsTheHiscore() {
		// The first run ends with 3 coins banked and a hiscore of 2. The second run scores 1 and
		// must leave both the hiscore at 2 and the saved coins at 3.
		Fly();
		M.score = 2;
		M.currentCoins = 3;
		RunOutOfFuel();
		// Because the expected text holds a newline, the Delivered line must be printed straight
		// before the Hiscore line.
		Assert.Contains("[text] Delivered: 2 gifts delivered\n[text] Hiscore: hiscore / 2", Out);
		Assert.Equal(1, Find<tk2dTextMesh>("OutOfFuel").color.a);
		Assert.Equal(0, Find<TextMesh>("Delivered").color.a);
		Assert.Equal(3, SaveFile.current.amountOfCoins);
		Engine.Run(5);
		Assert.True(Find<tk2dTextMesh>("OutOfFuel").color.a <= 0);
		Assert.True(Find<TextMesh>("Delivered").color.a >= 0.99f);
		Play("click Leaderboard");
		Assert.Contains("[leaderboard] 56", Out);

		Play("click Retry\nwait 1.5\nclick StartGame");
		// Split gives one piece more than the marker's count, hence the minus one; a count of 2
		// means the Game scene loaded twice.
		Assert.Equal(2, Out.Split("[scene] Game").Length - 1);
		M.score = 1;
		RunOutOfFuel();
		Assert.Contains("[text] Delivered: 1 gifts delivered", Out);
		Assert.Equal(2, PlayerPrefs.GetInt("HiScore"));
		Assert.Equal(3, SaveFile.current.amountOfCoins);
		Play("click Back\nwait 1.5");
		Assert.Contains("[scene] Menu", Out);
	}

	[Theory]
	[InlineData("enemy", true)]
	[InlineData("bird", true)]
	[InlineData("side", true)]
	[InlineData("step", false)]
	[InlineData("view", true)]
	public void EnemiesBirdsSideHitsAndLeavingTheViewEndTheRun(string cause, bool ends) {
		Fly();
		Engine.Run(1);
		Vector3 at = B.transform.position;
		switch (cause) {
			case "enemy": Put("EnemyHouse", "Spikes", at); break;
			case "bird": Put("BirdHouse", "Bird", at); break;
			// The side and step cases put the same house 1.29 to the right and differ only in
			// height. At 0.5 up the run is expected to end, at 1.15 down it is not.
			case "side": Put("HouseA", "HouseA(Clone)", at + new Vector3(1.29f, 0.5f, 0)); break;
			case "step": Put("HouseA", "HouseA(Clone)", at + new Vector3(1.29f, -1.15f, 0)); break;
			case "view": B.transform.position = at + new Vector3(0, -5, 0); break;
		}
		Engine.Run(0.2f);
		Assert.Equal(ends, M.gameStatus == GameStatus.GameOver);
		// The hit sound is expected for every ending but the view one.
		Assert.Equal(ends && cause != "view", Out.Contains("[sound] hit"));
	}

	[Fact]
	public void ABirdWithTheBunnyInSightTurnsOnceAsItDives() {
		Fly();
		Engine.Run(1);
		Transform bird = Put("BirdHouse", "Bird", B.transform.position + new Vector3(0.3f, 0.9f, 0)).transform;
		Engine.Run(0.15f);
		Assert.Equal(20, bird.eulerAngles.z, 1);
		Engine.Run(0.25f);
		Assert.Equal(0, bird.eulerAngles.z, 1);
	}

	[Fact]
	public void EachThirdGameOverShowsAnInterstitialUnlessNoAds() {
		Fly();
		for (int i = 1; i <= 6; i++) {
			SaveFile.current.noAds = i > 3;
			RunOutOfFuel();
			// noAds is set from the fourth run on. The interstitial count is 0 after runs 1 and 2,
			// then 1 after run 3, and it stays 1 through run 6.
			Assert.Equal(i < 3 ? 0 : 1, Out.Split("[ads] interstitial").Length - 1);
			Play("click Retry\nwait 1.5\nclick StartGame");
		}
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void InstantReplayContinuesWithFuelAndTakesTheCoinsBackOnce(bool noAds) {
		HZIncentivizedAd.fetch("default");
		Fly();
		SaveFile.current.noAds = noAds;
		M.score = 2;
		M.currentCoins = 3;
		RunOutOfFuel();
		Assert.NotNull(GameObject.Find("ReplaySpotlight"));
		// With noAds the replay goes ahead without a rewarded video and adTimesDied stays 0.
		// Either way the score is kept, the fuel is 0.6 and the banked coins drop back to 0.
		Play("tap\nclick InstantReplay\nwait 1.5");
		Assert.Equal(!noAds, Out.Contains("[ads] rewarded video"));
		Assert.Equal(noAds ? 0 : 1, M.adTimesDied);
		Assert.Equal(2, Out.Split("[scene] Game").Length - 1);
		Assert.Equal(GameStatus.Intro, M.gameStatus);
		Assert.Equal(2, M.score);
		Assert.Equal(0.6f, M.currentFuel, 3);
		Assert.Equal(0, SaveFile.current.amountOfCoins);

		HZIncentivizedAd.fetch("default");
		Play("click StartGame");
		RunOutOfFuel();
		Assert.Equal(3, SaveFile.current.amountOfCoins);
		Play("click InstantReplay");
		Assert.Contains("[play] no button InstantReplay", Out);
		Play("click Retry\nwait 1.5\nclick StartGame");
		RunOutOfFuel();
		Assert.True(Find<BoxCollider>("InstantReplay").enabled);
		Assert.Null(GameObject.Find("ReplaySpotlight"));
	}

	[Fact]
	public void ShareLogsInAndPostsTheFeedWithANewHiscoreAndItsScore() {
		Fly();
		M.score = 2;
		RunOutOfFuel();
		Play("click Share");
		Assert.True(FB.IsLoggedIn);
		Assert.Contains("[facebook] feed: New Hiscore I helped Santa to bring 2 gifts!", Out);
		Assert.Contains("[facebook] API POST /me/scores score=2", Out);

		Play("click Retry\nwait 1.5\nclick StartGame");
		M.score = 1;
		RunOutOfFuel();
		Play("click Share");
		// A score of 1 is no new hiscore, so the feed text has no "New Hiscore" prefix, and only
		// the first run's score reached the API.
		Assert.Contains("[facebook] feed: I helped Santa to bring 1 gifts!", Out);
		Assert.Single(Out.Split('\n').Where(l => l.StartsWith("[facebook] API")));
	}
}
