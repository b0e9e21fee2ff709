/*
 * Drives the house mini-game the way the main game enters it: EnterHouse loads the save, builds a
 * hidden main-game root, sets the manager's level and Playing status, then loads InHouse1
 * additively. Tests run game time and check that the house ends by time, by running out of items
 * or by game over, removing "In House Root" and showing the main root again. Others check which
 * layout a level picks and how the bunny, saw, platforms, drill, ruin plank and camera behave.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class InHouseTests : GameTest {

	GameObject mainRoot;

	/// <summary>Enters a house as Schoorsteen.GoInHouse does: the main game hidden, the house loaded additively.</summary>
	void EnterHouse(int level = 0) {
		SaveLoad.Load();
		Engine.Build(() => mainRoot = Scenes.Make("Main Game Root", null, 0, 0, 0, 0));
		Manager.Instance.mainGameRoot = mainRoot;
		Manager.Instance.currentLevel = level;
		Manager.Instance.gameStatus = GameStatus.Playing;
		// The root is hidden before the house loads; tests check that it turns active again when
		// the house ends.
		mainRoot.SetActive(false);
		Application.LoadLevelAdditive("InHouse1");
		// Two steps let the added scene start before tests look up its objects.
		Engine.Step();
		Engine.Step();
	}

	[Fact]
	public void HouseEndsAfterTheLevelsTimeAndTheMainGameShowsAgain() {
		EnterHouse();
		Assert.Contains("[scene] InHouse1", Out);
		Assert.True(GameObject.Find("Level1").activeSelf);
		Assert.Null(GameObject.Find("Level2"));
		// At level 0 the house lasts between 5.5 and 6.1 seconds.
		Engine.Run(5.5f);
		Assert.NotNull(GameObject.Find("In House Root"));
		Engine.Run(0.6f);
		Assert.Null(GameObject.Find("In House Root"));
		Assert.True(mainRoot.activeSelf);
	}

	[Fact]
	public void HouseEndsEarlyWhenNoItemsAreLeftOrOnGameOver() {
		EnterHouse();
		// Level 1 holds two items; setting the count to zero ends the house within 0.6 s.
		Assert.Equal(2, Find<InHouse>("In House Root").maxItemsCount);
		Find<InHouse>("In House Root").itemsCount = 0;
		Engine.Run(0.6f);
		Assert.Null(GameObject.Find("In House Root"));
		// Hides the root and loads a second house, so the game-over path is tested on its own.
		mainRoot.SetActive(false);
		Application.LoadLevelAdditive("InHouse1");
		Engine.Run(0.1f);
		Manager.Instance.gameStatus = GameStatus.GameOver;
		Engine.Run(0.1f);
		Assert.Null(GameObject.Find("In House Root"));
		Assert.True(mainRoot.activeSelf);
	}

	[Fact]
	public void LevelsAreChosenByTheGameLevel() {
		// Level 3 uses the Level2 layout, and Level1 is not found.
		EnterHouse(3);
		Assert.True(GameObject.Find("Level2").activeSelf);
		Assert.Null(GameObject.Find("Level1"));
	}

	[Fact]
	public void BunnyJumpsAtMostMaxJumpCountUntilItLandsAndTurnsAtWalls() {
		EnterHouse();
		Bunny bunny = Find<Bunny>("Bunny");
		Engine.Run(0.5f);
		// Three taps give a jump count of 3 but only two jump sounds, so the third is counted
		// without a jump past the maximum. After landing the count is back to 0.
		Play("tap\ntap\ntap");
		Assert.Equal(3, bunny.jumpCount);
		Assert.Equal(2, Out.Split('\n').Count(l => l == "[sound] jump"));
		Engine.Run(1.5f);
		Assert.Equal(0, bunny.jumpCount);
		Assert.Equal(BunnyDirection.Right, bunny.direction);
		Engine.Run(3);
		Assert.Equal(BunnyDirection.Left, bunny.direction);
		Assert.True(bunny.rigidbody2D.velocity.x < 0);
	}

	[Fact]
	public void SawTurnsAtItsPathEndAndPlatformsLetTheBunnyPassGoingUp() {
		EnterHouse();
		Saw saw = Find<Saw>("Saw");
		Engine.Run(1.2f);
		Assert.Equal(SawDirection.Left, saw.direction);
		Collider2D platform = Find<Collider2D>("Platform");
		// A jump turns the platform's collider off so the bunny passes up through it, and it is
		// back on within 0.6 s.
		Play("tap\nwait 0.1");
		Assert.False(platform.enabled);
		Engine.Run(0.6f);
		Assert.True(platform.enabled);
	}

	[Fact]
	public void DrillMovesAndShakesAndTheRuinPlankBreaksASecondAfterALanding() {
		EnterHouse(3);
		GameObject drill = GameObject.Find("Drill");
		GameObject shatter = GameObject.Find("Shatter");
		bool shaken = false;
		// The shake shows as Shatter going inactive on some frame, so each of the 12 steps is
		// sampled, not just the end state.
		for (int i = 0; i < 12; i++) {
			Engine.Step();
			shaken |= !shatter.activeSelf;
		}
		Assert.True(shaken && drill.transform.position.x < 3.5f);
		Engine.Run(1.5f);
		Assert.Equal(DrillboorDirection.Right, drill.GetComponent<Drillboor>().direction);
		Bunny bunny = Find<Bunny>("Bunny");
		// Puts the bunny on the ruin plank. It settles near y -0.7, the plank's collider turns off
		// about a second later, and the bunny then drops below -1.5.
		bunny.transform.position = new Vector3(-1, -0.6f, 0);
		Engine.Run(0.5f);
		Assert.Equal(-0.7f, bunny.transform.position.y, 1);
		Engine.Run(1);
		Assert.False(Find<Collider2D>("RuinPlank").enabled);
		Engine.Run(1);
		Assert.True(bunny.transform.position.y < -1.5f);
	}

	[Fact]
	public void CameraFollowsTheBunnyWithinItsBoundsAndZoomsByItsSpeed() {
		EnterHouse();
		Transform cam = Camera.main.transform;
		Engine.Run(0.5f);
		// Camera x is held between -1 and 1 while it follows the bunny, and y stays 0.
		Assert.Equal(-1, cam.position.x, 3);
		Engine.Run(1.1f);
		Assert.InRange(cam.position.x, -0.9f, Find<Bunny>("Bunny").transform.position.x);
		Engine.Run(1.5f);
		Assert.Equal(1, cam.position.x, 3);
		Assert.Equal(0, cam.position.y);
		// Adding a 3D Rigidbody moving at 40 units a second brings the zoom factor to 0.9.
		Find<Bunny>("Bunny").gameObject.AddComponent<Rigidbody>().velocity = new Vector3(40, 0, 0);
		Engine.Run(0.5f);
		Assert.Equal(0.9f, Camera.main.GetComponent<tk2dCamera>().ZoomFactor, 3);
	}
}
