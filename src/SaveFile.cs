/*
 * Describes the player's saved progress: coins, the no-ads flag, bought clothes and power-up
 * counts, which SaveLoad serialises to XML.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;



[Serializable()]
public class SaveFile {
	

	public static SaveFile current;

	public bool firstTime = true;

	public List<Clothe> clothes;
	public List<PowerUp> powerUpInventory;

	public bool noAds;

	public int amountOfCoins;

	/// <summary>
	/// The lists are created here so a fresh save starts with empty collections; XmlSerializer
	/// needs this parameterless constructor.
	/// </summary>
	public SaveFile() {
		powerUpInventory = new List<PowerUp>();
		clothes = new List<Clothe>();

	}

	public List<Clothe> WearingClothes() {
		return clothes.FindAll( c => c.wearing == true);
	}

	public Clothe BoughtSpriteID(int id) {
		// Returns null when no bought clothe has that sprite id.
		Clothe c = clothes.Find(clothe => { return clothe.spriteID == id;});
		return c;
	}


	public PowerUp PowerUpByName(string name) {
		PowerUp powerUp = powerUpInventory.Find (c => c.name == name);
		// Looking up an unknown name adds a zero-amount entry, so AddPowerUpToInventory and
		// callers that increment amount never get null.
		if (powerUp == null) {
			 powerUp = new PowerUp();
			powerUp.name = name;
			powerUpInventory.Add(powerUp);
		}
		
		return powerUp;
	}

	public void AddPowerUpToInventory(string name, int amountToAdd) {
		
		PowerUp powerUp = PowerUpByName (name);

		powerUp.amount+= amountToAdd;
		
	}
}



[Serializable]
public class PowerUp {

	public int amount;
	public string name;
}

[Serializable]
public class Clothe {

	public bool wearing;
	public int spriteID;
}
