/*
 * Describes a placeable house piece: its type, neighbour lists, fuel data, and the level range in
 * which it may be used. It also defines a serializable bundle of house lists grouped by category.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum HouseType {
	Normal,
	HasEndFuel,
	Enemy,
	Schoorsteen,
	MustAvoidHouseOnLeft,
	MustAvoidHouseOnRight,
	HasSmoothedCarrot,
	Corner,
	Coin,
	GoldenCarrot,
	Undefined
}

[Serializable]
public class HouseLayer {
	public Vector3 offset;
	public House houseToLayer;
}

public class House : MonoBehaviour {
	
	public HouseLayer[] layerOtherHouses;
	public int layerOtherHousesDice;
	
	public bool includeMaxCarrotsYouCouldHave;
	
	public tk2dSprite boundsSprite;
	
	public int priority = 10;
	public int startingLevel = 0;
	public int endingLevel;
	public int startingFuel;
	public float totalAmountOfFuel;
	public List<House> next, prev;
	public House endHouse;
	public HouseType houseType;
	
	public bool IsAbleToBeUsed(){
		bool result = true;
		
		// A value of -1 turns off either bound; otherwise a house is usable only when
		// startingLevel <= currentLevel <= endingLevel, so a range of 2 to 4 rejects level 5.
		if(startingLevel != -1){
			if(startingLevel > Manager.Instance.currentLevel){
				result = false;
			}
		}
		
		if(endingLevel != -1){
			if(endingLevel < Manager.Instance.currentLevel){
				result = false;
			}
		}
		
		return result;
	}
}

[Serializable]
public class HouseFilterResult {
	public List<House> withSchoorsteen;
	public List<House> enemies;
	public List<House> normal;
	public List<House> fuel;
	public List<House> middleNormalHouses;
	public List<House> coin;
	
	public List<House> filteredBasedOn;
	
	private static void DumpArray(string name, List<House> arr){
	}
	public void Dump(){
	}
}
