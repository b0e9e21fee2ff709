/*
 * Loads the Menu and drives its buttons by clicks and keys, reading results from the engine log,
 * PlayerPrefs and the save. StartMenu marks the intro as seen first, since otherwise the Menu
 * moves on to the Intro. Tests cover the first-start intro, quitting with the save written, the
 * coin purse, button fades, outside links, the like button and the remembered mute.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest {

	void StartMenu() {
		PlayerPrefs.SetInt("Intro_Done", 1);
		Load("Menu");
	}

	[Fact]
	public void FirstStartGoesToTheIntroOnceAndEscapeQuitsWithTheSave() {
		Load("Menu");
		Engine.Run(0.2f);
		Assert.Contains("[scene] Intro", Out);
		Load("Menu");
		Engine.Run(0.2f);
		// The second Menu load finds Intro_Done set and stays, so "[scene] Intro" appears once.
		Assert.Equal(Out.IndexOf("[scene] Intro"), Out.LastIndexOf("[scene] Intro"));
		Play("key Escape");
		Assert.Contains("[quit]", Out);
		PlayerPrefs.Reload();
		// Escape quits, and after PlayerPrefs is reloaded the save data is not empty.
		Assert.NotEqual("", PlayerPrefs.GetString("saveData"));
	}

	[Fact]
	public void PurseCountsOneATickTowardTheSavedCoinsBothWays() {
		StartMenu();
		TextMesh purse = Find<TextMesh>("Coins");
		SaveFile.current.amountOfCoins = 3;
		// The purse moves one coin at a time toward the saved amount. From 0 it reads 2 at 0.25 s
		// and 3 at 0.45 s, and it goes back from 3 to 1 within 0.2 s.
		Engine.Run(0.25f);
		Assert.Equal("2", purse.text);
		Engine.Run(0.2f);
		Assert.Equal("3", purse.text);
		SaveFile.current.amountOfCoins = 1;
		Engine.Run(0.2f);
		Assert.Equal("1", purse.text);
	}

	[Theory]
	[InlineData("Play", "Game")]
	[InlineData("City", "CityPicker")]
	[InlineData("Intro", "Intro")]
	public void ButtonsFadeToTheirScenesAndASecondPressLoadsNothing(string button, string scene) {
		StartMenu();
		// The second click lands while the fade runs, so only two scene loads are logged: the Menu
		// and the target.
		Play("click " + button + "\nwait 0.2\nclick Play");
		Assert.True(AutoFade.Fading);
		Engine.Run(0.6f);
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Equal(2, Out.Split('\n').Count(l => l.StartsWith("[scene]")));
		Engine.Run(0.5f);
		Assert.False(AutoFade.Fading);
	}

	[Fact]
	public void MoreGamesStudioAndLeaderboard() {
		StartMenu();
		Assert.True(GameObject.Find("MoreGames").activeSelf);
		Assert.NotNull(GameObject.Find("Loading"));
		Play("click MoreGames\nclick Studio\nclick Leaderboard");
		Assert.Null(GameObject.Find("Loading"));
		Assert.Contains("[analytics] Showing more games", Out);
		Assert.Contains("[url] https://studio.example", Out);
		Assert.Contains("[leaderboard] 56", Out);
	}

	[Fact]
	public void LikeOpensTheAppWhenInstalledElseTheFallback() {
		StartMenu();
		// ANDROID_PACKAGES lists the installed packages. Without the app's package, the web page
		// opens and no analytics event is sent.
		Environment.SetEnvironmentVariable("ANDROID_PACKAGES", "com.example.other");
		Play("click Like");
		Assert.Contains("[url] https://www.facebook.example/bunnysanta", Out);
		Assert.DoesNotContain("Clicked Like Button", Out);
		Environment.SetEnvironmentVariable("ANDROID_PACKAGES", "com.example.other,com.facebook.katana");
		Play("click Like");
		// Cleared right away so later tests see no package list.
		Environment.SetEnvironmentVariable("ANDROID_PACKAGES", null);
		Assert.Contains("[url] fb://profile/100000000000001", Out);
		Assert.Contains("[analytics] Clicked Like Button", Out);
	}

	[Fact]
	public void RadioPlaysAndMuteIsRememberedForTheNextStart() {
		StartMenu();
		Engine.Run(0.1f);
		Assert.Contains("[sound] Radio(Clone)", Out);
		Play("click Mute");
		Assert.True(Radio.shared.audio.mute);
		Assert.Equal(1, PlayerPrefs.GetInt("GameIsMuted"));
		Play("click Mute");
		Assert.False(Radio.shared.audio.mute);
		// The third click mutes again before quitting. Reloading prefs and resetting the engine
		// gives a fresh Menu that reads GameIsMuted back.
		Play("click Mute\nquit");
		PlayerPrefs.Reload();
		Engine.Reset();
		Load("Menu");
		Engine.Run(0.1f);
		Assert.True(Manager.Instance.soundMuted);
		Assert.True(Radio.shared.audio.mute);
	}
}
