// The Intro scene: the castle, bunny and castle 2 movie parts, and the Conversationalist prefab.
using UnityEngine;

public static partial class Scenes {

	/// <summary>The dialogue box prefab, for Resources.Load("Conversationalist").</summary>
	static void ConversationalistPrefab() => Engine.Build(() => {
		// The box is 156 by 72, and the whole prefab is scaled 4 times. The continue and ok
		// markers share the same spot on the box.
		GameObject c = Make("Conversationalist", null, 0, -1.6f, 0, 0, typeof(ConversationalistBehaviour));
		c.Get<ConversationalistBehaviour>().textStyle = new GUIStyle();
		GameObject box = Make("Box", c, 0, 0, 0, 0, typeof(tk2dSlicedSprite));
		box.Get<tk2dSlicedSprite>().dimensions = new Vector2(156, 72);
		Make("continue", box, 0.7f, -0.2f, 0.05f, 0.05f, typeof(tk2dSprite));
		Make("ok", box, 0.7f, -0.2f, 0.05f, 0.05f, typeof(tk2dSprite));
		c.transform.localScale = new Vector3(4, 4, 1);
		// The object is registered under "Conversationalist" only after all its parts are built.
		Engine.RegisterPrefab("Conversationalist", Engine.MakePrefab(c));
	});

	/// <summary>
	/// The movie parts form a chain. IntroMovie gets the castle, the castle points to bunnyScene,
	/// and bunnyScene's scene field points to Castle2. Only the castle starts active.
	/// </summary>
	static void Intro() {
		Camera();
		Make("SaveKeeper", null, 0, 0, 0, 0, typeof(SaveKeeper));
		Sound("jump", null, 0.3f);
		// hit is kept so it can become Castle2's hitSound. jump is not kept.
		AudioSource hit = Sound("hit", null, 0.5f);

		CastleScene castle = Make("Castle", null, 0, 0, 0, 0, typeof(CastleScene)).Get<CastleScene>();
		Make("Movie", null, 0, 0, 0, 0, typeof(IntroMovie)).Get<IntroMovie>().scene = castle;
		GameObject c = castle.gameObject;
		castle.santa = Make("Santa", c, 2.5f, -1.5f, 1.2f, 1.6f, typeof(tk2dSprite));
		castle.elf = Make("Elf", c, -2.5f, -1.8f, 0.8f, 1, typeof(tk2dSprite));
		castle.bottom = Make("Bottom", c, 0, -4, 9.6f, 2, typeof(tk2dSprite));
		castle.top = Make("Top", c, 0, 5, 9.6f, 2, typeof(tk2dSprite));
		castle.stars = Make("Stars", c, 0, 0, 0, 0);
		castle.logo = Make("Logo", c, 0, 1, 4, 1.5f, typeof(tk2dSprite));
		castle.proud = Make("Proud", c, 0, 0, 3, 0.5f, typeof(tk2dSprite));
		// The logo and the Proud sprite start at alpha 0.
		castle.logo.Get<tk2dSprite>().color = castle.proud.Get<tk2dSprite>().color = new Color(1, 1, 1, 0);
		// These star prototypes are inactive children of the castle, unlike the StarPrefab prefab
		// the Game and Menu scenes use.
		castle.starPrototypes = new[] { Star("Star", c), Star("BigStar", c) };
		castle.shineSound = Sound("shine", c, 1.2f);

		BunnyScene bunnyScene = castle.bunnyScene = Make("BunnyScene", null, 0, 0, 0, 0, typeof(BunnyScene)).Get<BunnyScene>();
		bunnyScene.bunny = MovieBunny(bunnyScene.gameObject, 0);
		CastleScene2 castle2 = bunnyScene.scene = Make("Castle2", null, 0, 0, 0, 0, typeof(CastleScene2)).Get<CastleScene2>();
		GameObject c2 = castle2.gameObject;
		castle2.bunny = MovieBunny(c2, 3);
		castle2.hitSound = hit;
		castle2.santa = Make("Santa", c2, -3.6f, -1.3f, 1.2f, 1.6f, typeof(tk2dSprite));
		castle2.elf = Make("Elf", c2, -1.5f, -1.6f, 0.8f, 1, typeof(tk2dSprite));
		Make("Gift", c2, -3, -1.6f, 1, 1, typeof(tk2dSprite), typeof(BoxCollider2D), typeof(Castle2Gift)).Get<Castle2Gift>().scene = castle2;
		bunnyScene.gameObject.SetActive(false);
		c2.SetActive(false);
	}

	static GameObject Star(string name, GameObject parent) {
		GameObject s = Make(name, parent, 0, 0, 0.4f, 0.4f, typeof(tk2dSprite));
		s.SetActive(false);
		return s;
	}

	/// <summary>A bunny in movie mode standing on its own floor named Floors.</summary>
	static Bunny MovieBunny(GameObject parent, float x) {
		// Each call adds its own 20-wide Floors at y -2.6, so every movie bunny has something to
		// stand on.
		Make("Floors", parent, 0, -2.6f, 20, 0.4f, typeof(BoxCollider2D));
		GameObject g = Make("Bunny", parent, x, -1.9f, 1, 1, typeof(tk2dSprite), typeof(tk2dSpriteAnimator), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Bunny));
		g.tag = "Player";
		Bunny b = g.Get<Bunny>();
		b.mode = BunnyMode.InMovie;
		b.maxJumpCount = 2;
		// The Clothes holder is a separate prefab, not a child of the bunny as in the other bunny
		// builders.
		b.holder = Engine.MakePrefab(Make("Clothes", null, 0, 0, 1, 1, typeof(tk2dSprite)));
		return b;
	}
}
