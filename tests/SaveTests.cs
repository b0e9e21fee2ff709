// The save is kept across a restart (quit, then a new start on the same PlayerPrefs file) and
// started afresh when its data can't be read.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest {

	/// <summary>
	/// Mimics a new start on the same PlayerPrefs file. Prefs are reloaded from disk, the engine
	/// reset, the static current save and saved list emptied, and scenes registered again before
	/// the Menu loads.
	/// </summary>
	void Restart() {
		PlayerPrefs.Reload();
		Engine.Reset();
		SaveFile.current = null;
		SaveLoad.savedGames = new List<SaveFile>();
		Scenes.Register();
		Load("Menu");
	}

	[Fact]
	public void SaveComesBackAfterARestart() {
		PlayerPrefs.SetInt("Intro_Done", 1);
		Load("Menu");
		string device = Manager.Instance.deviceCode;
		SaveFile s = SaveFile.current;
		s.amountOfCoins = 40;
		s.noAds = true;
		s.firstTime = false;
		s.clothes.Add(new Clothe { spriteID = 7, wearing = true });
		s.AddPowerUpToInventory("Magnet", 2);
		// Pausing writes the save, so its data already has the 40 coins before quit.
		Engine.Pause(true);
		Assert.Contains("<amountOfCoins>40</amountOfCoins>", PlayerPrefs.GetString("saveData"));
		Play("quit");
		Restart();
		s = SaveFile.current;
		Assert.Equal((40, true, false, 2), (s.amountOfCoins, s.noAds, s.firstTime, s.PowerUpByName("Magnet").amount));
		Assert.True(s.BoughtSpriteID(7).wearing);
		Assert.Contains("[text] Coins: 40", Out);
		// The device code is 32 characters and comes back unchanged after the restart.
		Assert.Equal(32, device.Length);
		Assert.Equal(device, Manager.Instance.deviceCode);
	}

	[Fact]
	public void UnreadableSaveStartsFresh() {
		PlayerPrefs.SetInt("Intro_Done", 1);
		// The save data breaks off mid-element and cannot be read. The Menu starts a fresh save
		// with 0 coins and firstTime true, and quitting writes that save back.
		PlayerPrefs.SetString("saveData", "<ArrayOfSaveFile><SaveFile><amountOfCoins>lots");
		Load("Menu");
		Assert.Equal((0, true), (SaveFile.current.amountOfCoins, SaveFile.current.firstTime));
		Play("quit");
		Assert.Contains("<amountOfCoins>0</amountOfCoins>", PlayerPrefs.GetString("saveData"));
	}
}
