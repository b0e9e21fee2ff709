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
		mainRoot.SetActive(false);
		Application.LoadLevelAdditive("InHouse1");
		Engine.Step();
		Engine.Step();
	}

	[Fact]
	public void HouseEndsAfterTheLevelsTimeAndTheMainGameShowsAgain() {
		EnterHouse();
		Assert.Contains("[scene] InHouse1", Out);
		Assert.True(GameObject.Find("Level1").activeSelf);
		Assert.Null(GameObject.Find("Level2"));
		Engine.Run(5.5f);
		Assert.NotNull(GameObject.Find("In House Root"));
		Engine.Run(0.6f);
		Assert.Null(GameObject.Find("In House Root"));
		Assert.True(mainRoot.activeSelf);
	}

	[Fact]
	public void HouseEndsEarlyWhenNoItemsAreLeftOrOnGameOver() {
		EnterHouse();
		Assert.Equal(2, Find<InHouse>("In House Root").maxItemsCount);
		Find<InHouse>("In House Root").itemsCount = 0;
		Engine.Run(0.6f);
		Assert.Null(GameObject.Find("In House Root"));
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
		EnterHouse(3);
		Assert.True(GameObject.Find("Level2").activeSelf);
		Assert.Null(GameObject.Find("Level1"));
	}

	[Fact]
	public void BunnyJumpsAtMostMaxJumpCountUntilItLandsAndTurnsAtWalls() {
		EnterHouse();
		Bunny bunny = Find<Bunny>("Bunny");
		Engine.Run(0.5f);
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
}
