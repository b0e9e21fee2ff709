/*
 * Flight tests for chimneys and power-ups, using FlightTest's bunny B, manager M, Put and Fly.
 * DropOnChimney places a chimney under the bunny and lets it fall for 1.6 s; the chimney tests
 * follow the bunny into the additive house and back out above the chimney. Own starts the Game
 * scene with one power-up in a new save. The power-up tests pick, start and spend it, then check
 * the Magnet's pull and the Radar's arrows.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ChimneyAndPowerUpTests : FlightTest {

	/// <summary>Lets the bunny fall onto a chimney placed under it, dx off its middle.</summary>
	Schoorsteen DropOnChimney(float dx, bool touchedBefore = false) {
		// The bunny is raised to y 1 and stopped so the fall onto the chimney, one unit below, is
		// the same each time.
		B.transform.position = new Vector3(B.transform.position.x, 1, 0);
		B.rigidbody2D.velocity = Vector2.zero;
		Schoorsteen chimney = Put("ChimneyHouse", "Chimney", B.transform.position + new Vector3(dx, -1, 0)).GetComponent<Schoorsteen>();
		if (touchedBefore) {
			// Marks this chimney as the one the bunny has already touched.
			B.lastTouchedSchoorsteen = chimney;
		}
		Engine.Run(1.6f);
		return chimney;
	}

	[Fact]
	public void ChimneyPullsTheBunnyIntoAHouseAndTheFlightGoesOnAboveIt() {
		Fly(true);
		Schoorsteen chimney = DropOnChimney(0);
		Assert.Contains("[scene] " + M.currentHouseSceneName, Out);
		Assert.False(M.mainGameRoot.activeSelf);
		float entered = Time.time;
		while (!M.mainGameRoot.activeSelf) {
			Engine.Step();
		}
		// The bunny spends over 5 s in the house before the main root shows again.
		Assert.True(Time.time - entered > 5);
		Engine.Run(0.2f);
		Assert.Null(GameObject.Find("In House Root"));
		// The flight resumes 0.8 to 1.2 units right of the chimney, still Playing.
		Assert.InRange(B.transform.position.x - chimney.transform.position.x, 0.8f, 1.2f);
		Assert.Equal(GameStatus.Playing, M.gameStatus);
	}

	[Fact]
	public void ChimneyTakesTheBunnyOnlyBetweenItsEdgesAndNotTwice() {
		Fly();
		// 0.45 off the middle is past the chimney's edge, so no house loads.
		DropOnChimney(0.45f);
		Assert.DoesNotContain("[scene] InHouse", Out);
		B.transform.position += new Vector3(5, 0, 0);
		// A chimney already touched does not start its timer.
		Assert.False(DropOnChimney(0, true).hasSchoorsteenTimer);
		Assert.DoesNotContain("[scene] InHouse", Out);
	}

	/// <summary>The Game scene with one power-up of that name in the save.</summary>
	void Own(string powerUp) {
		Random.seed = 1;
		// A new save with firstTime false and one of the power-up, plus a fixed seed and the
		// chimney instruction flag.
		SaveFile.current = new SaveFile { firstTime = false };
		SaveFile.current.AddPowerUpToInventory(powerUp, 1);
		PlayerPrefs.SetInt("shouldShowSchoorsteenInstructies", 1);
		Load("Game");
	}

	[Fact]
	public void OwnedPowerUpIsChosenStartedAndTakenFromTheSaveAndEntersTheHouse() {
		Own("Magnet");
		Play("click Radar\nwait 1");
		// Radar is not owned, so choosing it shows the no-item alert.
		Assert.Contains("[text] NoItemAlertText: You dont have this item yet!", Out);
		Play("click Magnet");
		PowerUpInventory inventory = Find<PowerUpInventory>("PowerUpInventory");
		Assert.Equal("Magnet", inventory.currentPowerUpName);
		// The check mark sits at the chosen slot plus vinkOffset.
		Assert.Equal(GameObject.Find("MagnetSlot").transform.position + inventory.vinkOffset, inventory.vink.transform.position);
		Play("click StartGame");
		// Starting spends the one Magnet and parents the power-up under the main game root.
		Assert.Equal(0, SaveFile.current.PowerUpByName("Magnet").amount);
		Assert.Equal(M.mainGameRoot.transform, M.currentPowerup.transform.parent);
		Assert.NotNull(M.currentPowerup.GetComponent<Magnet>());

		GameObject coins = Put("CoinHouse", "Coins", B.transform.position + new Vector3(1.5f, 1.5f, 0));
		float before = Vector3.Distance(coins.transform.position, B.transform.position);
		Engine.Run(0.3f);
		// The magnet pulls coins in: within 0.3 s they are more than 0.2 closer.
		Assert.True(Vector3.Distance(coins.transform.position, B.transform.position) < before - 0.2f);

		DropOnChimney(0);
		// Inside the house the bunny gets a Magnet of its own.
		Assert.NotNull(GameObject.Find("In House Root").GetComponentInChildren<Magnet>());
	}

	[Fact]
	public void RadarPointsOneArrowAtEachFuelInReachUntilItIsGone() {
		Own("Radar");
		Play("click Radar\nclick StartGame");
		GameObject fuel = Put("FuelHouse", "ElfFuel", B.transform.position + new Vector3(1, 1, 0));
		Engine.Run(0.2f);
		Radar radar = M.currentPowerup.GetComponent<Radar>();
		Assert.Single(radar.arrows);
		Assert.Equal(fuel, radar.arrows[0].followingObject);
		Assert.Equal(Camera.main.transform, radar.transform.parent);
		Engine.Run(1);
		Vector2 arrow = radar.arrows[0].transform.position, icon = ((Vector2)radar.arrows[0].icon.transform.position - arrow).normalized, toFuel = ((Vector2)fuel.transform.position - arrow).normalized;
		// The icon lies along the arrow toward the fuel: a dot product of the two unit vectors
		// above 0.9 keeps them within about 25 degrees.
		Assert.True(icon.x * toFuel.x + icon.y * toFuel.y > 0.9f);
		// Destroying the fuel removes its arrow.
		Object.Destroy(fuel);
		Engine.Run(0.1f);
		Assert.Empty(radar.arrows);
	}
}
