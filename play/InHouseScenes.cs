// The in-house scenes InHouse1 to InHouse3, loaded additively from a chimney: "In House Root" with
// its own camera, the walking bunny, "Floors", "Walls", and "Levels" with a Level for each range of
// game levels; the levels hold the items and the obstacles.
using UnityEngine;

public static partial class Scenes {

	/// <summary>
	/// n runs from 1 to 3 and sets how much each level holds. Each level gets n + 1 carrots and a
	/// maxTimeInHouse of 4 + 2n; for InHouse2 that is 3 carrots and 8. The root carries both
	/// InHouse and SaveKeeper.
	/// </summary>
	static void InHouse(int n) {
		GameObject root = Make("In House Root", null, 0, 0, 0, 0, typeof(InHouse), typeof(SaveKeeper));
		GameObject cam = Camera();
		cam.transform.parent = root.transform;
		Sound("jump", root);
		Sound("hit", root);
		// The floor at y -3 and the walls at x ±4.6, each 6.4 tall, box in the 9.6-wide area.
		Make("Floors", root, 0, -3, 9.6f, 0.4f, typeof(BoxCollider2D));
		Make("Walls", root, -4.6f, 0, 0.4f, 6.4f, typeof(BoxCollider2D));
		Make("Walls", root, 4.6f, 0, 0.4f, 6.4f, typeof(BoxCollider2D));

		// The bunny starts at (-3, -2.4), facing right, with a rigidbody mass of 2.
		GameObject b = Make("Bunny", root, -3, -2.4f, 0.8f, 0.8f, typeof(tk2dSprite), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Bunny));
		b.tag = "Player";
		b.layer = 13;
		Bunny bunny = b.Get<Bunny>();
		bunny.mode = BunnyMode.InHouse;
		bunny.direction = BunnyDirection.Right;
		bunny.speed = 2;
		bunny.maxJumpCount = 2;
		bunny.rigidbody2D.mass = 2;
		bunny.holder = Make("holder", b, 0, 0, 0.8f, 0.8f, typeof(tk2dSprite));
		bunny.holder.SetActive(false);
		SmoothFollow follow = cam.AddComponent<SmoothFollow>();
		follow.target = b.transform;
		// The camera only follows along x, between -1 and 1, with y held at 0.
		follow.minPos = new Vector2(-1, 0);
		follow.maxPos = new Vector2(1, 0);
		follow.followSpeed = 40;

		LevelsManager levels = Make("Levels", root, 0, 0, 0, 0, typeof(LevelsManager)).Get<LevelsManager>();
		for (int i = 0; i < 2; i++) {
			GameObject l = Make("Level" + (i + 1), levels.gameObject, 0, 0, 0, 0, typeof(Level), typeof(IgnorePhysicsWhenJumping));
			// Level1 spans min -1 to max 1 and Level2 spans min 2 to max -1. Both start inactive
			// and are added to levels in that order.
			l.Get<Level>().minLevel = i == 0 ? -1 : 2;
			l.Get<Level>().maxLevel = i == 0 ? 1 : -1;
			l.Get<Level>().maxTimeInHouse = 4 + 2 * n;
			// The carrots run from x -2 in steps of 1, so with n = 3 they sit at -2, -1, 0 and 1.
			for (int c = 0; c < n + 1; c++) {
				Make("Carrot", l, -2 + c, -1, 0.3f, 0.3f, typeof(tk2dSprite)).tag = "InHouseItem";
			}
			GameObject platform = Make("Platform", l, 1.5f, -1.6f, 1.5f, 0.2f, typeof(tk2dSprite), typeof(BoxCollider2D));
			platform.tag = "CustomPlatform";
			// The CustomPlatform is the only collider that IgnorePhysicsWhenJumping is given for
			// the bunny.
			l.Get<IgnorePhysicsWhenJumping>().collidersToIgnore = new Collider2D[] { platform.Get<BoxCollider2D>() };
			l.Get<IgnorePhysicsWhenJumping>().bunny = bunny;
			l.SetActive(false);
			levels.levels.Add(l.Get<Level>());
			// Level1 gets the saw on a 200 by 20 path. Level2 gets the drill and the ruin plank,
			// whose BouwvalPlank points at the Breakable on the same object.
			if (i == 0) {
				Saw saw = Make("Saw", l, 0, 1.5f, 0.6f, 0.6f, typeof(tk2dSprite), typeof(BoxCollider2D), typeof(Saw)).Get<Saw>();
				saw.tag = "BasicEnemy";
				saw.blades = Make("Blades", saw.gameObject, 0, 0, 0.6f, 0.6f, typeof(tk2dSprite));
				saw.path = Make("SawPath", l, 0, 1.5f, 0, 0, typeof(tk2dSlicedSprite)).Get<tk2dSlicedSprite>();
				saw.path.dimensions = new Vector2(200, 20);
				saw.pathSpeed = 1;
				saw.speed = 360;
				saw.direction = SawDirection.Right;
			} else {
				Drillboor drill = Make("Drill", l, 3.5f, 2.5f, 0.4f, 1, typeof(tk2dSprite), typeof(BoxCollider2D), typeof(Drillboor)).Get<Drillboor>();
				drill.tag = "BasicEnemy";
				drill.shatter = Make("Shatter", drill.gameObject, 0, -0.6f, 0.4f, 0.2f, typeof(tk2dSprite));
				drill.speed = 1;
				drill.maxAway = 1;
				drill.shakeInterval = 0.1f;
				drill.maxShake = 0.05f;
				GameObject plank = Make("RuinPlank", l, -1, -1.2f, 1.5f, 0.2f, typeof(tk2dSprite), typeof(BoxCollider2D), typeof(Breakable), typeof(BouwvalPlank));
				plank.Get<BouwvalPlank>().breakable = plank.Get<Breakable>();
			}
		}
	}
}
