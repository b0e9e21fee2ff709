// The scene builders: what the game's scene files would hold (the real components, the public
// fields the scripts read, placeholder sizes, names, tags and layers), one builder a scene.
using System;
using UnityEngine;

public static partial class Scenes {

	public static void Register() {
		// Each scene is registered by name with its builder. CityPicker holds only a SaveKeeper,
		// and the InHouse scenes differ only in n.
		Engine.RegisterScene("Menu", Menu);
		Engine.RegisterScene("Intro", Intro);
		Engine.RegisterScene("Game", Game);
		Engine.RegisterScene("CityPicker", () => Make("SaveKeeper", null, 0, 0, 0, 0, typeof(SaveKeeper)));
		Engine.RegisterScene("InHouse1", () => InHouse(1));
		Engine.RegisterScene("InHouse2", () => InHouse(2));
		Engine.RegisterScene("InHouse3", () => InHouse(3));
		// The Conversationalist prefab is built once, at registration time, not each time a scene
		// loads.
		ConversationalistPrefab();
	}

	/// <summary>Makes an object with its components; a size gives it a placeholder renderer.</summary>
	public static GameObject Make(string name, GameObject parent, float x, float y, float w, float h, params Type[] components) {
		GameObject g = new GameObject(name);
		if (parent != null) {
			g.transform.parent = parent.transform;
		}
		// The position is local, so it is relative to the parent when there is one.
		g.transform.localPosition = new Vector3(x, y, 0);
		// Only a nonzero width or height adds the placeholder Renderer. Objects made with 0 by 0
		// have none, and Look prints them only if they carry text.
		if (w > 0 || h > 0) {
			g.AddComponent<Renderer>().size = new Vector3(w, h, 0);
		}
		// Components are added in the order they are given.
		foreach (Type t in components) {
			g.AddComponent(t);
		}
		return g;
	}

	/// <summary>A small star sprite that falls or shines.</summary>
	static GameObject StarPrefab() => Engine.MakePrefab(Make("Star", null, 0, 0, 0.2f, 0.2f, typeof(tk2dSprite)));

	public static T Get<T>(this GameObject g) where T : Component => g.GetComponent<T>();

	/// <summary>An on-screen button that sends message to target when pressed.</summary>
	public static GameObject Button(string name, GameObject parent, float x, float y, GameObject target, string message) {
		// Every button is 1 by 0.5 with a 3D BoxCollider. When target is null, the button sends
		// its message to itself.
		GameObject g = Make(name, parent, x, y, 1, 0.5f, typeof(tk2dSprite), typeof(BoxCollider), typeof(tk2dButton));
		g.Get<tk2dButton>().targetObject = target ?? g;
		g.Get<tk2dButton>().messageName = message;
		return g;
	}

	public static AudioSource Sound(string name, GameObject parent, float length = 1) {
		AudioSource a = Make(name, parent, 0, 0, 0, 0, typeof(AudioSource)).Get<AudioSource>();
		// The clip has a name and a length but no audio data. The length defaults to 1.
		a.clip = new AudioClip { name = name, length = length };
		return a;
	}

	/// <summary>
	/// Every text object gets a 1 by 0.3 placeholder size.
	/// </summary>
	public static T Text<T>(string name, GameObject parent, float x, float y) where T : Component =>
		Make(name, parent, x, y, 1, 0.3f, typeof(T)).Get<T>();

	public static GameObject Camera(string name = "Main Camera") {
		// The camera has no parent of its own, sits at z -10, and carries the MainCamera tag.
		GameObject cam = Make(name, null, 0, 0, 0, 0, typeof(Camera), typeof(tk2dCamera));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		return cam;
	}

	static void Menu() {
		GameObject cam = Camera();
		Make("SaveKeeper", null, 0, 0, 0, 0, typeof(SaveKeeper));

		// Radio is a prefab with two songs, 40 and 50 long, and a pauseTime of 2.
		GameObject radio = Engine.MakePrefab(Make("Radio", null, 0, 0, 0, 0, typeof(AudioSource), typeof(Radio)));
		radio.Get<Radio>().songs = new[] { new AudioClip { name = "Jingle Bells", length = 40 }, new AudioClip { name = "Silent Night", length = 50 } };
		radio.Get<Radio>().pauseTime = 2;

		Main main = Make("Main", null, 0, 0, 0, 0, typeof(Main)).Get<Main>();
		main.radio = radio;
		main.chartboost = Engine.MakePrefab(Make("Chartboost", null, 0, 0, 0, 0));
		main.coreEvents = Engine.MakePrefab(Make("CoreEvents", null, 0, 0, 0, 0));
		main.storeEvents = Engine.MakePrefab(Make("StoreEvents", null, 0, 0, 0, 0));
		main.coinMesh = Text<TextMesh>("Coins", cam, 3.5f, 2.8f);
		// Loading covers the full 9.6 by 6.4 area. Its spinner has a negative speed of -200.
		main.loading = Make("Loading", null, 0, 0, 9.6f, 6.4f, typeof(tk2dSprite), typeof(LoadingScreen));
		main.loading.Get<LoadingScreen>().spinner = Make("Spinner", main.loading, 0, 0, 1, 1, typeof(tk2dSprite));
		main.loading.Get<LoadingScreen>().speed = -200;
		main.moreGamesButton = Button("MoreGames", null, 3.5f, -2.5f, main.gameObject, "MoreGames");

		// These buttons all send their messages to Main.
		Button("Play", null, 0, 0.5f, main.gameObject, "PlayClick");
		Button("City", null, 0, -0.3f, main.gameObject, "SelectCity");
		Button("Intro", null, 0, -1.1f, main.gameObject, "StartIntro");
		Button("Shop", null, -3.5f, -2.5f, main.gameObject, "ShowShop");
		Button("Studio", null, -3.5f, 2.8f, main.gameObject, "JalmeZo");
		Button("Leaderboard", null, 1.5f, -2.5f, main.gameObject, "ScoreKaart");
		// The Mute and Like buttons have a null target, so they message their own objects, where
		// MuteController and PowerLiker are added.
		GameObject mute = Button("Mute", null, -1.5f, -2.5f, null, "MuteClick");
		mute.AddComponent<MuteController>().mutedSpriteID = 31;
		mute.Get<MuteController>().unmutedSpriteID = 30;
		GameObject like = Button("Like", null, 0, -2.5f, null, "Like");
		like.AddComponent<PowerLiker>().pageID = "100000000000001";
		like.Get<PowerLiker>().fallbackURL = "https://www.facebook.example/bunnysanta";

		// The shop is built under the camera and stored on Main.
		main.shop = MenuShop(cam);
		MenuDecor(cam);
	}

	/// <summary>The menu's screen-fitted backdrops, falling stars, bell and map alert; a shake on the camera.</summary>
	static void MenuDecor(GameObject cam) {
		cam.AddComponent<CameraShake>();
		// Backdrop is 1 wide and relies on PowerStretch to span the screen width. It scrolls at
		// 0.05.
		GameObject back = Make("Backdrop", null, 0, 0, 1, 6.4f, typeof(PowerStretch), typeof(PowerTileScaler), typeof(ScrollScript));
		back.Get<PowerStretch>().stretchOverScreenWidth = true;
		back.Get<ScrollScript>().speed = 0.05f;
		Make("Sky", null, 0, 0, 1, 1, typeof(tk2dSprite), typeof(Stretch2DSprite));
		// Snow has zero size, so it gets no placeholder renderer. Its 100 by 40 tiled sprite is
		// stretched across the width.
		GameObject snow = Make("Snow", null, 0, -3, 0, 0, typeof(tk2dTiledSprite), typeof(Stretch2DTiledSprite));
		snow.Get<tk2dTiledSprite>().dimensions = new Vector2(100, 40);
		snow.Get<Stretch2DTiledSprite>().stretchWidth = true;
		RelativePlacement logo = Make("Logo", null, 0, 2, 1, 1, typeof(tk2dSprite), typeof(RelativePlacement)).Get<RelativePlacement>();
		logo.percentSize = new Vector2(0.004f, 0.003f);
		logo.useForHeight = PercentUse.ScreenHeight;
		Stars stars = Make("Stars", null, 0, 0, 0, 0, typeof(Stars)).Get<Stars>();
		stars.starPrototypes = new[] { StarPrefab() };
		stars.speed = 1;
		// The Bell uses a SpriteRenderer rather than a placeholder, so its 0.6 size comes only
		// from the sprite's bounds.
		Make("Bell", null, 3.5f, 1.5f, 0, 0, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(SpriteButton))
			.Get<SpriteRenderer>().sprite = new Sprite { name = "Bell", bounds = new Bounds(Vector3.zero, new Vector3(0.6f, 0.6f, 0)) };

		// Unlike ShopAlert, the map alert is neither scaled to zero nor deactivated here. Its text
		// wraps at 20 against the shop alerts' 30.
		Alert alert = Make("MapAlert", null, 0, 0, 0, 0, typeof(Alert), typeof(KaartAlert)).Get<Alert>();
		alert.window = Make("MapWindow", alert.gameObject, 0, 0, 4, 2.5f, typeof(tk2dSprite));
		alert.bodyTM = Text<TextMesh>("MapText", alert.window, 0, 0.4f);
		alert.text = "Pick your city on the map and fly Santa over its roofs";
		alert.lineLength = 20;
		Button("MapYes", alert.window, -1, -0.8f, alert.gameObject, "Yes");
		Button("MapNo", alert.window, 1, -0.8f, alert.gameObject, "No");
	}
}
