/*
 * Tests the flight itself in the Game scene. FlightTest gives each test a repeatable start: the
 * same random seed, a fresh SaveFile and the PlayerPrefs chimney flag set to 1. It also has
 * helpers that copy a house kind to a chosen point and that drag the bunny rightwards one engine
 * step at a time. The tests drive input through Play commands or by sending messages straight to
 * the bunny. They then advance engine time and check positions, fuel, score, levels, the row of
 * houses and the printed lines.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Starts the Game scene and places house kinds from its prefab lists beside the bunny.</summary>
public abstract class FlightTest : GameTest {
	/// <summary>
	/// Both shortcuts are read again on every use, so they always point to the instances from the
	/// scene loaded last.
	/// </summary>
	protected static Manager M => Manager.Instance;
	protected static Bunny B => Bunny.sharedBunny;

	/// <summary>The Game scene with a save past the chimney hint, started with StartGame; in a first game, after the elf's taps.</summary>
	protected void Fly(bool firstGame = false) {
		// Seeding before the load makes the scene's random houses come out the same on every run,
		// so the position and type checks are repeatable.
		Random.seed = 1;
		SaveFile.current = new SaveFile { firstTime = firstGame };
		PlayerPrefs.SetInt("shouldShowSchoorsteenInstructies", 1);
		Load("Game");
		Play(firstGame ? "click StartGame\nwait 7\ntap\nwait 2\ntap\nwait 2\ntap\nwait 1\nclick StartGame" : "click StartGame");
	}

	/// <summary>A copy of the house kind, moved so that its child lies at the given point.</summary>
	protected static GameObject Put(string kind, string child, Vector3 at) {
		// If no kind in startHousesRight has this name, Find returns null and the .gameObject
		// access throws.
		GameObject house = (GameObject)Object.Instantiate(Houses.sharedHouses.startHousesRight.Find(h => h.name == kind).gameObject);
		GameObject c = Manager.FindInChildren(house, child);
		// Moving the whole house by the gap between its child and the target puts the child
		// exactly at the target and keeps the house's layout. For example, a child at (5,1) with a
		// target of (2,2) moves the house by (-3,1).
		house.transform.position += at - c.transform.position;
		return c;
	}

	/// <summary>Carries the bunny right at roof height, as a flight would.</summary>
	protected static void Travel(float distance) {
		// Each step moves the bunny 0.2 to the right at height 0.5, so a trip takes about distance
		// / 0.2 steps; summing 0.2 in float can add one more.
		for (float x = 0; x < distance; x += 0.2f) {
			B.transform.position = new Vector3(B.transform.position.x + 0.2f, 0.5f, 0);
			// Clearing the velocity before each step drops any speed gathered in the last step, so
			// the bunny stays on the set path.
			B.rigidbody2D.velocity = Vector2.zero;
			Engine.Step();
		}
	}
}

public class GameTests : FlightTest {

	[Fact]
	public void FirstFlightShowsTheElfThenHoldFliesAndReleaseLevels() {
		Load("Game");
		Play("click StartGame\nwait 7\ntap\nwait 2\ntap\nwait 2\ntap\nwait 1");
		Assert.Contains("[label] Elf: Keep flying low", Out);
		Assert.Equal(GameStatus.Intro, M.gameStatus);
		Assert.False(SaveFile.current.firstTime);

		Play("click StartGame\nhold 0.5");
		Assert.Equal(GameStatus.Playing, M.gameStatus);
		Assert.True(B.transform.eulerAngles.z > 10);
		Assert.True(B.transform.position.y > 0.3f);
		Assert.True(M.currentFuel < 1);
		Assert.Equal(B.transform.position.x, Camera.main.transform.position.x, 3);
		Assert.Equal(B.transform.position, GameObject.Find("DistanceBlocker").transform.position);
		// BackDrop1 is expected to stay at least 0.49 below zero and at least 0.51 below the
		// camera's height.
		Assert.InRange(GameObject.Find("BackDrop1").transform.position.y, -0.49f, Camera.main.transform.position.y - 0.51f);
		Assert.Equal(B.transform.position.x, GameObject.Find("TopCloud1").transform.position.x, 3);
		Assert.NotEqual(0, Find<Renderer>("Hills").material.mainTextureOffset.x);
		Assert.Equal(0, B.rigidbody2D.velocity.y, 3);
		Play("wait 1");
		// eulerAngles wraps around at 360, so a level bunny can read just under 1 or just over
		// 359.
		Assert.True(B.transform.eulerAngles.z < 1 || B.transform.eulerAngles.z > 359);
	}

	[Fact]
	public void HoldVelocityIsClampedToThrustAroundHalfTurnAndOnlyReleaseLevels() {
		Fly();
		B.rotSpeedMax = 0;
		// With rotSpeedMax at 0 the set angle holds while TouchHold sets the velocity. Each pair
		// gives an angle and the speed expected on both axes, for example 2 at 179.5 and -4 at
		// 270.
		foreach ((float z, float v) in new[] { (179.5f, 2f), (90f, 4f), (270f, -4f) }) {
			B.transform.eulerAngles = new Vector3(0, 0, z);
			B.SendMessage("TouchHold");
			Assert.Equal(v, B.rigidbody2D.velocity.x, 3);
			Assert.Equal(v, B.rigidbody2D.velocity.y, 3);
		}
		// Holding alone leaves the angle at 270 after 0.1 s; only after TouchUp is it expected to
		// move past 270.5.
		Engine.Run(0.1f);
		Assert.Equal(270, B.transform.eulerAngles.z, 3);
		B.SendMessage("TouchUp");
		Engine.Run(0.1f);
		Assert.True(B.transform.eulerAngles.z > 270.5f);
	}

	[Fact]
	public void FuelDrainsByThrustShareOnlyWhileFlying() {
		Fly();
		Engine.Run(1);
		Assert.Equal(1, M.currentFuel);
		B.flying = true;
		B.targetThrust = 4;
		B.StopAllCoroutines();
		B.thrust = 2;
		Engine.Run(1);
		// With thrust 2 against a target of 4, one second of flying is expected to take 0.05 fuel.
		// Before flying was set, a second took none.
		Assert.Equal(0.95f, M.currentFuel, 2);
		M.currentFuel = 0.001f;
		Engine.Run(0.1f);
		Assert.Equal(GameStatus.GameOver, M.gameStatus);
	}

	[Fact]
	public void ChimneyInstructionsSlowTimeUntilATapAndShowOnce() {
		Fly();
		// The Manager flag forces the hint. After the tap, time runs at full speed again, the
		// PlayerPrefs value stays 1 and a second chimney shows no hint.
		M.shouldShowSchoorsteenInstructies = true;
		Put("ChimneyHouse", "Chimney", B.transform.position + new Vector3(2, 2, 0));
		Engine.Run(2);
		Assert.NotNull(GameObject.Find("SchoorsteenInstructions"));
		Assert.InRange(Time.timeScale, 0.15f, 0.25f);
		Play("tap\nwait 1");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, PlayerPrefs.GetInt("shouldShowSchoorsteenInstructies"));
		Put("ChimneyHouse", "Chimney", B.transform.position + new Vector3(2, 2, 0));
		Engine.Run(2);
		Assert.Null(GameObject.Find("SchoorsteenInstructions"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void HousesAreBuiltEdgeToEdgeAroundTheViewAndRemovedBehind() {
		Fly();
		Random.seed = 5;
		Travel(20);
		Engine.Step();
		House[] row = Houses.sharedHouses.houses.ToArray();
		Assert.All(row, h => Assert.DoesNotContain(h, h.next.Concat(h.prev)));
		// Neighbours must touch: each house's right edge equals the next one's left edge to three
		// decimals.
		Assert.All(row.Zip(row.Skip(1)), p => Assert.Equal(p.First.renderer.bounds.max.x, p.Second.renderer.bounds.min.x, 3));
		float x = Camera.main.transform.position.x;
		// The row must start between 10 and 4.8 to the left of the camera and reach more than 5.7
		// past it on the right.
		Assert.InRange(row.First().transform.position.x, x - 10, x - 4.8f);
		Assert.True(row.Last().renderer.bounds.max.x > x + 5.7f);
		Assert.Contains(Object.FindObjectsOfType(typeof(House)), h => h.name == "Attic(Clone)");
		Assert.All(Object.FindObjectsOfType(typeof(RandomBalkon)).SelectMany(b => ((RandomBalkon)b).GetComponentsInChildren<tk2dSprite>()), s => Assert.InRange(s.spriteId, 40, 42));
	}

	[Fact]
	public void RandomHouseStartsNormalBringsFuelWhenShortAndNeverTwoDangersInARow() {
		Fly();
		Engine.Run(0.5f);
		Assert.All(Enumerable.Range(0, 4).Select(i => GameObject.Find("House " + i).GetComponent<House>()), h => Assert.True(h.houseType == HouseType.Normal && h.totalAmountOfFuel == 0));
		// A large fuel shortfall is expected to put fuel on every new house. Then a surplus with
		// these dice settings must bring both Enemy and chimney houses.
		M.fuelYouCouldHave = -10;
		House[] before = Houses.sharedHouses.houses.ToArray();
		Travel(6);
		Assert.All(Houses.sharedHouses.houses.Except(before), h => Assert.True(h.totalAmountOfFuel > 0));
		M.fuelYouCouldHave = 10;
		Houses.sharedHouses.startEnemyDice = 0;
		Houses.sharedHouses.maxFuelDice = 1000;
		Houses.sharedHouses.maxSchoorsteenDice = 1;
		float end = Houses.sharedHouses.houses.Last().transform.position.x;
		Travel(12);
		HouseType[] types = Houses.sharedHouses.houses.Where(h => h.transform.position.x > end).Select(h => h.houseType).ToArray();
		Assert.Contains(HouseType.Enemy, types);
		Assert.Contains(HouseType.Schoorsteen, types);
		// A chimney house may only be followed by a Normal one, and two Enemy houses may never
		// stand side by side.
		Assert.DoesNotContain(types.Zip(types.Skip(1)), p => p.First == HouseType.Schoorsteen && p.Second != HouseType.Normal || p.First == HouseType.Enemy && p.Second == HouseType.Enemy);
	}

	[Fact]
	public void AHouseKindIsUsedFromItsStartingLevelThroughItsEndingLevel() {
		Fly();
		House bird = Houses.sharedHouses.startHousesRight.Find(h => h.name == "BirdHouse");
		bird.endingLevel = 2;
		// With endingLevel 2, the kind is expected to be usable for levels 1 and 2 only, out of
		// levels 0 to 3.
		Assert.Equal(new[] { false, true, true, false }, Enumerable.Range(0, 4).Select(l => { M.currentLevel = l; return bird.IsAbleToBeUsed(); }));
	}

	[Fact]
	public void AHouseOfOnlyATiledSpriteIsLaidByItsBounds() {
		Fly();
		House tiled = Engine.MakePrefab(Scenes.Make("Tiled", null, 0, 0, 3, 2, typeof(tk2dTiledSprite), typeof(House))).GetComponent<House>();
		tiled.startingLevel = tiled.endingLevel = -1;
		// Both lists hold only this house, so every house built on the trip is this kind, and each
		// must stand exactly 3 to the right of the last.
		Houses.sharedHouses.startHousesRight = Houses.sharedHouses.startHousesLeft = new System.Collections.Generic.List<House> { tiled };
		Travel(10);
		House[] row = Houses.sharedHouses.houses.Where(h => h.GetComponent<tk2dTiledSprite>() != null).ToArray();
		Assert.True(row.Length > 1);
		Assert.All(row.Zip(row.Skip(1)), p => Assert.Equal(3, p.Second.transform.position.x - p.First.transform.position.x, 3));
	}

	[Fact]
	public void SleighFollowsAndGiftsScoreOnceAChimneyAndDistanceRaisesTheLevel() {
		Fly();
		Transform sleigh = GameObject.Find("Sleigh").transform;
		Put("ChimneyHouse", "Chimney", sleigh.position + new Vector3(-1.5f, -1, 0));
		Engine.Run(3);
		int gifts = Object.FindObjectsOfType(typeof(Schoorsteen)).Count(c => ((Schoorsteen)c).hasGift);
		Assert.True(gifts > 0);
		Engine.Run(2);
		Assert.Equal(gifts, M.score);
		Assert.Contains("[text] Score: " + gifts, Out);
		Travel(26);
		Engine.Run(0.5f);
		Assert.InRange(Vector3.Distance(sleigh.position, B.transform.position), 0, 2);
		// currentLevel counts from 0 while the printed texts add one, so level 1 shows as "Level
		// 2".
		Assert.Equal(1, M.currentLevel);
		Assert.Contains("[text] BoomScore: Level 2!\n[sound] LevelUp\n[text] Level: 2", Out);
	}

	[Fact]
	public void FuelIsSeenAheadAndRefillsToOneCoinsCountAndPickupsActivatePowerUps() {
		Fly();
		M.currentFuel = 0.9f;
		GameObject fuel = Put("FuelHouse", "ElfFuel", B.transform.position + new Vector3(3, 3, 0));
		Engine.Run(1.2f);
		Assert.True(fuel.GetComponent<CarrotsYouCouldHaveManager>().hasBeenSeen);
		Assert.Contains(fuel.GetComponentsInChildren<Transform>(), t => t.name == "Star(Clone)");
		int seen = Object.FindObjectsOfType(typeof(ElfFuel)).Count(f => ((ElfFuel)f).GetComponent<CarrotsYouCouldHaveManager>().hasBeenSeen);
		// The fuel you could have is expected to be 1 plus 0.3 for each ElfFuel seen; with two
		// seen, 1.6.
		Assert.Equal(1 + 0.3f * seen, M.fuelYouCouldHave, 3);
		// Shifting the fuel's parent by the gap puts the fuel exactly on the bunny, as Put does
		// for a new house.
		fuel.transform.parent.position += B.transform.position - fuel.transform.position;
		Put("CoinHouse", "Coins", B.transform.position);
		Engine.Run(0.1f);
		Assert.Equal(1, M.currentFuel);
		Assert.True(fuel == null);
		Assert.Equal(1, M.currentCoins);
		Assert.Contains("[sound] Gold_Carrot_Sound", Out);
		Assert.Contains("[sound] Coin_Sound\n[text] Coins: 1", Out);
		Put("CoinHouse", "MagnetPickup", B.transform.position);
		Engine.Run(0.1f);
		Assert.Equal("Main Game Root", M.currentPowerup.transform.parent.name);
		Assert.NotNull(M.currentPowerup.GetComponent<Magnet>());
	}
}
