// The Game scene: the flight, the houses and their prefabs, the game-over panel.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes {

	/// <summary>
	/// Each component's public fields are wired by hand, so an object must be made before any later
	/// field can point at it. The camera, bunny and sleigh come first because the houses, the HUD
	/// and the game-over panel all reference them. Objects given a null parent stay at the top
	/// level, outside "Main Game Root".
	/// </summary>
	static void Game() {
		GameObject root = Make("Main Game Root", null, 0, 0, 0, 0);
		GameObject cam = Camera();
		cam.transform.parent = root.transform;
		Make("SaveKeeper", null, 0, 0, 0, 0, typeof(SaveKeeper));
		// These four sounds get no parent, and their AudioSources are not kept. LevelUp is the
		// only sound made here that is stored on Game.
		Sound("jump", null); Sound("hit", null); Sound("Coin_Sound", null); Sound("Gold_Carrot_Sound", null);
		// Game is the hub that later objects point back to. The bunny and the chimney's
		// Schoorsteen take it as a field, and the game-over buttons send their messages to its
		// GameObject.
		Game game = Make("Game", root, 0, 0, 0, 0, typeof(Game)).Get<Game>();
		game.reset = Make("Reset", root, 0, 0, 0, 0, typeof(Reset)).Get<Reset>();
		game.levelupSound = Sound("LevelUp", null);
		game.maxLevelUpDistance = 25;

		// Backdrops ride with the camera and scroll their textures, the hills by the flight; clouds are moved by the bunny.
		GameObject backdrop1 = Make("BackDrop1", cam, 0, -0.5f, 9.6f, 4, typeof(ScrollScript));
		// Both backdrops are 9.6 wide, the camera's full width. The lower one (y -1.5) scrolls
		// three times as fast as the upper one (0.03 against 0.01).
		GameObject backdrop2 = Make("BackDrop2", cam, 0, -1.5f, 9.6f, 3, typeof(ScrollScript));
		backdrop1.Get<ScrollScript>().speed = 0.01f;
		backdrop2.Get<ScrollScript>().speed = 0.03f;
		// BackDropColor covers the whole 9.6 by 6.4 camera area. Nothing here reads it except the
		// bunny, which is given it below.
		GameObject backdropColor = Make("BackDropColor", cam, 0, 0, 9.6f, 6.4f);
		// Hills targets the camera transform itself rather than a backdrop. Its speed of 0.1 is
		// ten times that of the upper backdrop.
		ScrollPositioner hills = Make("Hills", cam, 0, -2.2f, 9.6f, 2, typeof(ScrollPositioner)).Get<ScrollPositioner>();
		hills.target = cam.transform;
		hills.speed = 0.1f;

		// The bunny, its sleigh and the gift it throws.
		GameObject bunnyGo = Make("Bunny", root, 0, 0, 0.6f, 0.5f, typeof(tk2dSprite), typeof(tk2dSpriteAnimator), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Bunny));
		// The Player tag and layer 13 are the same values the in-house bunny gets. The movie bunny
		// gets the tag but keeps the default layer.
		bunnyGo.tag = "Player";
		bunnyGo.layer = 13;
		Bunny bunny = bunnyGo.Get<Bunny>();
		// game.bunny holds the bunny's tk2dSprite, not its Bunny component. DistanceBlocker,
		// Houses, FuelBar and InstantReplay are all handed the Bunny itself.
		game.bunny = bunnyGo.Get<tk2dSprite>();
		bunny.mode = BunnyMode.InGame;
		bunny.game = game;
		bunny.targetThrust = 4;
		// The rotation values form a range: rotSpeed starts at 40, the increase is 1, and
		// rotSpeedMax of 120 is three times the start. maxJumpCount of 2 matches every other bunny
		// builder.
		bunny.rotSpeed = 40;
		bunny.rotSpeedIncrease = 1;
		bunny.rotSpeedMax = 120;
		bunny.maxJumpCount = 2;
		bunny.magic = new[] { Make("Magic", bunnyGo, -0.3f, 0, 0, 0, typeof(ParticleSystem)).Get<ParticleSystem>() };
		// RotationTracker is an empty child placed 1.5 units behind the bunny. The sleigh starts
		// at the same offset.
		bunny.rotationTracker = Make("RotationTracker", bunnyGo, -1.5f, 0, 0, 0);
		// The holder has the bunny's own 0.6 by 0.5 size and starts inactive, as in the other
		// bunny builders.
		bunny.holder = Make("Holder", bunnyGo, 0, 0, 0.6f, 0.5f, typeof(tk2dSprite));
		bunny.holder.SetActive(false);
		bunny.backdrop1 = backdrop1;
		bunny.backdrop2 = backdrop2;
		bunny.backdropColor = backdropColor;
		Make("DistanceBlocker", root, 0, 0, 0, 0, typeof(DistanceBlocker)).Get<DistanceBlocker>().bunny = bunny;
		// The top clouds are children of the root, not the camera, so unlike the backdrops they do
		// not follow it. They stack upward from y 2.6 to 3.2 and get thinner as they go, from 1 to
		// 0.5.
		bunny.topCloud1 = Make("TopCloud1", root, 0, 2.6f, 9.6f, 1);
		bunny.topCloud2 = Make("TopCloud2", root, 0, 2.9f, 9.6f, 0.8f);
		bunny.topCloudColor = Make("TopCloudColor", root, 0, 3.2f, 9.6f, 0.5f);
		// The sleigh and the bunny hold references to each other. The sleigh starts at x -1.5,
		// which is exactly its maxDist of 1.5 behind the bunny.
		Sleigh sleigh = Make("Sleigh", root, -1.5f, 0, 1.2f, 0.6f, typeof(tk2dSprite), typeof(Sleigh)).Get<Sleigh>();
		bunny.sleigh = sleigh;
		sleigh.bunny = bunny;
		sleigh.maxDist = 1.5f;
		sleigh.speed = 0.1f;
		// The gift is made with a null parent and passed through MakePrefab, so it is not part of
		// the scene tree. Its ThrowGift speed and color flag are set on the object that MakePrefab
		// returns.
		sleigh.throwGiftPrototype = Engine.MakePrefab(Make("Gift", null, 0, 0, 0.3f, 0.3f, typeof(tk2dSprite), typeof(ThrowGift), typeof(Gift)));
		sleigh.throwGiftPrototype.Get<ThrowGift>().speed = 4;
		sleigh.throwGiftPrototype.Get<Gift>().randomizeColor = true;

		// The houses, laid along y -2.4, and the prefabs of each kind RandomHouse picks.
		Houses houses = Make("Houses", root, 0, -2.4f, 0, 0, typeof(Houses)).Get<Houses>();
		houses.bunny = bunny;
		houses.sleigh = sleigh;
		houses.eatCarrotInterval = 1;
		houses.startEnemyDice = 6;
		houses.maxFuelDice = 4;
		houses.maxSchoorsteenDice = 3;
		houses.maxCoinDice = 3;
		// Kind adds each house kind with a defined type to this list as it makes it. What the list
		// holds at each later step decides which kinds the middle list and the start lists
		// receive.
		List<House> all = new List<House>();
		// Kind makes a prefab House with a sprite and collider, the House tag, layer 10, and a
		// default priority of 10. Both level bounds start at -1. Its two balconies sit at -w/4 and
		// +w/4: for a width of 2 that is x ±0.5, and for HouseB's 2.4 it is ±0.6. The Undefined
		// check keeps kinds like the Attic out of all.
		House Kind(string name, HouseType type, float w, float h, int priority = 10) {
			House house = Engine.MakePrefab(Make(name, null, 0, 0, w, h, typeof(tk2dSprite), typeof(BoxCollider2D), typeof(House))).Get<House>();
			house.tag = "House";
			house.gameObject.layer = 10;
			house.houseType = type;
			house.priority = priority;
			house.startingLevel = house.endingLevel = -1;
			GameObject balconies = Make("Balconies", house.gameObject, 0, 0, 0, 0, typeof(RandomBalkon));
			balconies.Get<RandomBalkon>().balkonIDs = new[] { 40, 41, 42 };
			Make("Balkon", balconies, -w / 4, 0, 0.4f, 0.2f, typeof(tk2dSprite));
			Make("Balkon", balconies, w / 4, 0, 0.4f, 0.2f, typeof(tk2dSprite));
			if (type != HouseType.Undefined) all.Add(house);
			return house;
		}
		// Child adds a named child to the house at (x, y) with the given components, plus a
		// BoxCollider2D whose isTrigger follows trigger. The layer is set explicitly, so a caller
		// passing 0 gets the default layer.
		GameObject Child(House house, string name, int layer, float x, float y, float w, float h, bool trigger, params System.Type[] components) {
			GameObject g = Make(name, house.gameObject, x, y, w, h, components);
			g.layer = layer;
			g.AddComponent<BoxCollider2D>().isTrigger = trigger;
			return g;
		}
		Kind("HouseA", HouseType.Normal, 2, 2);
		// HouseB's priority of 6 sits below the default 10 that HouseA gets.
		House tall = Kind("HouseB", HouseType.Normal, 2.4f, 2.6f, 6);
		// The Attic is Undefined, so it is only reachable through this layer entry, offset (0.4,
		// 1.8) from HouseB, and never appears in all.
		tall.layerOtherHouses = new[] { new HouseLayer { offset = new Vector3(0.4f, 1.8f, 0), houseToLayer = Kind("Attic", HouseType.Undefined, 1, 1) } };
		tall.layerOtherHousesDice = 2;
		// This is a copy taken at this point, so middleHouses holds only HouseA and HouseB. Kinds
		// added to all afterwards never reach it.
		houses.middleHouses = new List<House>(all);

		House chimney = Kind("ChimneyHouse", HouseType.Schoorsteen, 2, 2);
		// The Chimney is a solid collider on layer 8. Its Schoorsteen is the only house part built
		// here that is handed the Game.
		Child(chimney, "Chimney", 8, 0.5f, 1.25f, 0.4f, 0.5f, false, typeof(tk2dSprite), typeof(Schoorsteen), typeof(CarrotsYouCouldHaveManager)).Get<Schoorsteen>().game = game;

		// The FuelHouse's totalAmountOfFuel of 0.3 equals its ElfFuel's increase. The ElfFuel is a
		// trigger on layer 12, placed high at y 3.5.
		House fuel = Kind("FuelHouse", HouseType.Normal, 2, 2, 8);
		fuel.totalAmountOfFuel = 0.3f;
		ElfFuel elfFuel = Child(fuel, "ElfFuel", 12, 0, 3.5f, 0.5f, 0.5f, true, typeof(tk2dSprite), typeof(ElfFuel), typeof(CarrotsYouCouldHaveManager)).Get<ElfFuel>();
		elfFuel.increase = 0.3f;
		elfFuel.starPrototypes = new[] { StarPrefab() };

		House coin = Kind("CoinHouse", HouseType.Coin, 2, 2, 8);
		// The Coins group is itself a 1.6 by 0.4 trigger on layer 0, and each coin inside it
		// carries its own trigger collider.
		GameObject coins = Child(coin, "Coins", 0, 0, 1.6f, 1.6f, 0.4f, true);
		// With i running from -1 to 1, the three coins land at x -0.5, 0 and 0.5, inside the
		// group's 1.6 width.
		for (int i = -1; i <= 1; i++) {
			Make("Coin", coins, i * 0.5f, 0, 0.3f, 0.3f, typeof(tk2dSprite), typeof(BoxCollider2D), typeof(Coin)).Get<BoxCollider2D>().isTrigger = true;
		}
		// One Magnet prefab is shared. This pickup and the start panel's Magnet icon, made in
		// PowerUpIcons, both point at the same object.
		GameObject magnet = Engine.MakePrefab(Make("Magnet", null, 0, 0, 0, 0, typeof(Magnet)));
		Child(coin, "MagnetPickup", 0, 0, 3, 0.4f, 0.4f, true, typeof(tk2dSprite), typeof(PowerUpPickup)).Get<PowerUpPickup>().toActivate = magnet;

		// The Spikes are solid rather than a trigger and carry the BasicEnemy tag, the same tag
		// the in-house saw and drill get.
		Child(Kind("EnemyHouse", HouseType.Enemy, 2, 2, 8), "Spikes", 0, 0, 1.15f, 1, 0.3f, false, typeof(tk2dSprite)).tag = "BasicEnemy";
		House birdHouse = Kind("BirdHouse", HouseType.Enemy, 2, 2, 6);
		// The BirdHouse's startingLevel becomes 1. Its endingLevel is set back to the -1 that Kind
		// already gave it.
		birdHouse.startingLevel = 1;
		birdHouse.endingLevel = -1;
		Child(birdHouse, "Bird", 0, 1, 3, 0.6f, 0.4f, true, typeof(tk2dSprite), typeof(Bird));
		// Both start lists are the same list object as all, not copies, so a change made through
		// one field shows in the other. By this point all holds seven kinds: HouseA, HouseB,
		// ChimneyHouse, FuelHouse, CoinHouse, EnemyHouse and BirdHouse.
		houses.startHousesLeft = houses.startHousesRight = all;

		// What the camera shows over the flight: score, fuel, level-up, the start panel.
		ScoreUpdater score = Make("ScoreUpdater", cam, 0, 0, 0, 0, typeof(ScoreUpdater)).Get<ScoreUpdater>();
		// The three texts share y 2.9 and spread across the top of the view at x -3, 0 and 3.
		score.levelText = Text<TextMesh>("Level", score.gameObject, -3, 2.9f);
		score.scoreText = Text<TextMesh>("Score", score.gameObject, 0, 2.9f);
		score.coinsText = Text<TextMesh>("Coins", score.gameObject, 3, 2.9f);
		game.boomScore = Make("BoomScore", cam, 0, 1, 2, 0.5f, typeof(tk2dTextMesh), typeof(BoomScore)).Get<BoomScore>();
		// BoomScore starts inactive.
		game.boomScore.gameObject.SetActive(false);
		// The FuelBar sits at the left edge, x -4.4. Its fill, 26 by 198, is 4 narrower and 2
		// shorter than the 30 by 200 container, and both are placed at the same local origin.
		FuelBar fuelBar = Make("FuelBar", cam, -4.4f, 0, 0, 0, typeof(FuelBar)).Get<FuelBar>();
		fuelBar.bunny = bunny;
		fuelBar.decrease = 0.1f;
		fuelBar.interval = 1;
		fuelBar.container = Make("FuelContainer", fuelBar.gameObject, 0, 0, 0, 0, typeof(tk2dSlicedSprite)).Get<tk2dSlicedSprite>();
		fuelBar.container.dimensions = new Vector2(30, 200);
		fuelBar.fillThing = Make("FuelFill", fuelBar.gameObject, 0, 0, 0, 0, typeof(tk2dSlicedSprite)).Get<tk2dSlicedSprite>();
		fuelBar.fillThing.dimensions = new Vector2(26, 198);

		GameObject startPanel = Make("GameIntro", cam, 0, 0, 0, 0, typeof(GameIntro));
		PowerUpInventory inventory = Make("PowerUpInventory", startPanel, 0, 0, 0, 0, typeof(PowerUpInventory)).Get<PowerUpInventory>();
		inventory.vink = Make("vink", inventory.gameObject, 0, 0, 0.3f, 0.3f, typeof(tk2dSprite));
		inventory.vinkOffset = new Vector3(0.3f, 0.3f, -0.1f);
		startPanel.Get<GameIntro>().inventory = inventory;
		// The StartGame button sends its message to the start panel's own GameIntro, not to Game.
		Button("StartGame", startPanel, 0, -0.5f, startPanel, "StartGame");
		// The hand lives under the start panel but is also given to InstantReplay, so that one
		// hidden object serves both.
		game.hand = Make("Hand", startPanel, 0.5f, -0.8f, 0.4f, 0.4f, typeof(tk2dSprite));
		game.hand.SetActive(false);
		PowerUpIcons(startPanel, inventory, magnet);

		// The Arrow is made without a parent, so Spotlight moves it under the overlay. With
		// allowClose false, this overlay is not meant to be closed.
		game.schoorsteenInstructions = Spotlight("SchoorsteenInstructions", cam, Make("Arrow", null, 0, 0.5f, 0.5f, 0.5f, typeof(tk2dSprite)));
		game.schoorsteenInstructions.allowClose = false;

		// The game-over panel, grown from nothing by GameOver.Show.
		GameOver gameOver = game.gameOver = Make("GameOver", cam, 0, 0, 6, 4, typeof(tk2dSprite), typeof(GameOver)).Get<GameOver>();
		gameOver.transform.localScale = Vector3.zero;
		// Delivered uses a plain TextMesh, while Hiscore and OutOfFuel use tk2dTextMesh.
		gameOver.scoreTm = Text<TextMesh>("Delivered", gameOver.gameObject, 0, 1.2f);
		gameOver.hiscoreMessage = Text<tk2dTextMesh>("Hiscore", gameOver.gameObject, 0, 0.6f);
		gameOver.carrotMessage = Text<tk2dTextMesh>("OutOfFuel", gameOver.gameObject, 0, 0.9f);
		gameOver.carrotMessage.text = "Out of elf dust!";
		// An alpha of 0 keeps this message invisible even though its text is already set.
		gameOver.carrotMessage.color = new Color(1, 1, 1, 0);
		Button("Retry", gameOver.gameObject, -1.5f, -1.2f, game.gameObject, "Retry");
		Button("Back", gameOver.gameObject, 0, -1.2f, game.gameObject, "Back");
		Button("Share", gameOver.gameObject, 1.5f, -1.2f, game.gameObject, "Share");
		// ScoreKaart is the same message the Menu's Leaderboard button sends to Main.
		Button("Leaderboard", gameOver.gameObject, 2.5f, 1.5f, game.gameObject, "ScoreKaart");
		// The replay button is built by hand rather than with Button: it has a 200 by 50 sliced
		// sprite and sends InstantReplayVideo to itself. With zero width and height it gets no
		// placeholder renderer.
		GameObject replayGo = Make("InstantReplay", gameOver.gameObject, 0, -0.3f, 0, 0, typeof(tk2dSlicedSprite), typeof(BoxCollider), typeof(tk2dButton), typeof(InstantReplay));
		replayGo.Get<tk2dSlicedSprite>().dimensions = new Vector2(200, 50);
		replayGo.Get<tk2dButton>().targetObject = replayGo;
		replayGo.Get<tk2dButton>().messageName = "InstantReplayVideo";
		InstantReplay replay = game.instantReplay = replayGo.Get<InstantReplay>();
		replay.icon = Make("ReplayIcon", replayGo, -0.7f, 0, 0.4f, 0.4f, typeof(tk2dSprite)).Get<tk2dSprite>();
		// The disabled colors for the button and its icon are the same half-grey at half alpha.
		replay.disabledColor = replay.disabledIconColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		replay.hand = game.hand;
		replay.gameOver = gameOver;
		replay.bunny = bunny;
		replay.sleigh = sleigh;
		replay.houses = houses;
		// replayGo already has a parent, so Spotlight leaves it under the panel. Only the
		// overlay's GameObject is stored.
		replay.videoSpotlightFocus = Spotlight("ReplaySpotlight", cam, replayGo).gameObject;
		// The panel is deactivated last, after all its children and the replay spotlight are
		// wired.
		gameOver.gameObject.SetActive(false);
	}

	/// <summary>A dark overlay that fades in around focus, hidden until Fade(true).</summary>
	static SpotlightFocus Spotlight(string name, GameObject cam, GameObject focus) {
		// The overlay is the camera's full 9.6 by 6.4 area.
		GameObject g = Make(name, cam, 0, 0, 9.6f, 6.4f, typeof(tk2dSprite), typeof(SpotlightFocus));
		// A focus is only reparented when it has no parent. The Arrow gets moved under the
		// overlay, but the replay button stays where it is.
		if (focus.transform.parent == null) focus.transform.parent = g.transform;
		g.Get<SpotlightFocus>().focussedElement = focus;
		g.Get<SpotlightFocus>().highestZ = -5;
		g.SetActive(false);
		return g.Get<SpotlightFocus>();
	}

	/// <summary>The start panel's power-up icons for the Magnet and the Radar, with the Radar prefab.</summary>
	static void PowerUpIcons(GameObject startPanel, PowerUpInventory inventory, GameObject magnet) {
		// The Radar is a prefab with at most 3 arrows. Its arrow prototype is a child of the
		// prefab, turned by 180, and kept inactive.
		Radar radar = Engine.MakePrefab(Make("Radar", null, 0, 0, 0, 0, typeof(Radar))).Get<Radar>();
		radar.maxArrows = 3;
		radar.prototype = Make("RadarArrow", radar.gameObject, 0, 0, 0.4f, 0.2f, typeof(tk2dSprite), typeof(RadarArrow)).Get<RadarArrow>();
		radar.prototype.icon = Make("FuelIcon", radar.prototype.gameObject, 0.3f, 0, 0.2f, 0.2f, typeof(tk2dSprite));
		radar.prototype.speed = 5;
		radar.prototype.rotOffset = 180;
		radar.prototype.gameObject.SetActive(false);
		// A single NoItemAlert is shared by both icons.
		Alert alert = ShopAlert("NoItemAlert", startPanel, "NoItemClose");
		GameObject[] prefabs = { magnet, radar.gameObject };
		for (int i = 0; i < 2; i++) {
			// The slots sit at x -1 + 2i: the Magnet at -1 and the Radar at 1. Each button takes
			// its prefab's name and, having a null target, sends Activate to itself.
			GameObject icon = Button(prefabs[i].name, Make(prefabs[i].name + "Slot", startPanel, -1 + 2 * i, -1.5f, 0, 0), 0, 0, null, "Activate");
			PowerUpClickPickup p = icon.AddComponent<PowerUpClickPickup>();
			p.inventory = inventory;
			p.toActivate = prefabs[i];
			p.alert = alert;
			// The count text is named after the prefab, for example "MagnetCount", and sits at
			// (0.4, -0.3) on the icon.
			p.count = Text<TextMesh>(prefabs[i].name + "Count", icon, 0.4f, -0.3f);
		}
	}
}
