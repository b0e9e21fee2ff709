// The Menu's alert, screen fitting, effects and helpers.
using UnityEngine;
using Xunit;

/// <summary>
/// Loading Menu with Intro_Done set to 1 keeps it on the Menu; without it, a first start moves on
/// to the Intro.
/// </summary>
public class HelperTests : GameTest {

	public HelperTests() {
		PlayerPrefs.SetInt("Intro_Done", 1);
	}

	[Fact]
	public void ResolveTextSizeWrapsWordsIntoLines() {
		// Words are packed while a line stays within the limit. "Pick your" is 9 characters, and
		// adding " city" would make 14, past 10, so "city" starts the next line.
		Assert.Equal("Pick your\ncity on\nthe map", Manager.ResolveTextSize("Pick your city on the map", 10));
		// A word longer than the limit is not split; it sits alone on its own line.
		Assert.Equal("a\nverylongword\nb", Manager.ResolveTextSize("a verylongword b", 5));
		Assert.Equal("one", Manager.ResolveTextSize("one", 10));
	}

	[Fact]
	public void MapAlertWrapsHidesAndOpensTheMap() {
		Load("Menu");
		// The log joins wrapped lines with " / ", so this line shows the alert's text broken into
		// three lines.
		Assert.Contains("[text] MapText: Pick your city on / the map and fly / Santa over its roofs", Out);
		Alert alert = Find<Alert>("MapAlert");
		Play("click MapNo\nwait 1");
		Assert.False(alert.gameObject.activeSelf);
		// After Show a new text is set. The 1.1 s wait lets the window's scale-in end exactly at
		// Vector3.one and the new text be wrapped again.
		alert.Show();
		alert.text = "Fly over the city map to pick a town";
		Play("wait 1.1");
		Assert.Equal(Vector3.one, alert.window.transform.localScale);
		Assert.Contains("[text] MapText: Fly over the city / map to pick a town", Out);
		Play("click MapYes\nwait 1");
		Assert.Contains("[scene] CityPicker", Out);
	}

	[Fact]
	public void ShouldShowIsTrueOncePerName() {
		Load("Menu");
		Alert alert = Find<Alert>("MapAlert");
		// ShouldShow is true the first time for a game object name and false after that. Renaming
		// the same alert gives a fresh true, so the record goes by name, not by object.
		Assert.True(alert.ShouldShow());
		Assert.False(alert.ShouldShow());
		alert.gameObject.name = "OtherAlert";
		Assert.True(alert.ShouldShow());
	}

	[Fact]
	public void ScreenChangeRefitsTheBackdrops() {
		Load("Menu");
		string told = null;
		// The handler receives the new width and height first, then the old ones.
		Responsive.screenSizeDidChange += (w, h, ow, oh) => told = $"{w}x{h} from {ow}x{oh}";
		// On the 960x640 start screen the backdrop is 9.6 wide, one unit per 100 pixels. After the
		// change to 1280x640 it is 12.8 wide, and the sky takes both sides, 12.8 by 6.4.
		Assert.Equal(9.6f, Find<Transform>("Backdrop").localScale.x, 3);
		Play("wait 0.1\nscreen 1280 640");
		Assert.Equal("1280x640 from 960x640", told);
		Assert.Equal(12.8f, Find<Transform>("Backdrop").localScale.x, 3);
		Assert.Equal(12.8f, Find<Renderer>("Backdrop").material.mainTextureScale.x, 3);
		Assert.Equal(new Vector3(12.8f, 6.4f, 1), Find<tk2dSprite>("Sky").scale);
		Assert.Equal(640, Find<tk2dTiledSprite>("Snow").dimensions.x, 3);
		// The backdrop texture scrolls: over one second its x offset drops by 0.05.
		float offset = Find<Renderer>("Backdrop").material.mainTextureOffset.x;
		Play("wait 1");
		Assert.Equal(offset - 0.05f, Find<Renderer>("Backdrop").material.mainTextureOffset.x, 3);
	}

	[Fact]
	public void RelativePlacementScalesToItsShareOfTheScreen() {
		Load("Menu");
		Transform logo = Find<Transform>("Logo");
		// The logo's scale is the screen size times its percentSize. 3.84 by 1.92 on 960x640 fits
		// (0.004, 0.003); after setting 0.005 on both axes, one step gives 960 × 0.005 = 4.8 and
		// 640 × 0.005 = 3.2.
		Assert.Equal(new Vector3(3.84f, 1.92f, 1), logo.localScale);
		Find<RelativePlacement>("Logo").percentSize = new Vector2(0.005f, 0.005f);
		Engine.Step();
		Assert.Equal(new Vector3(4.8f, 3.2f, 1), logo.localScale);
	}

	[Fact]
	public void CameraShakeMovesTheCameraAndPutsItBack() {
		// A fixed seed makes the random shake offsets repeat. With shake set to 0.3, the camera is
		// off its rest point at 0.1 s and back at (0, 0, -10) by 0.4 s.
		Random.seed = 3;
		Load("Menu");
		Transform cam = Camera.main.transform;
		cam.GetComponent<CameraShake>().shake = 0.3f;
		Play("wait 0.1");
		Assert.NotEqual(new Vector3(0, 0, -10), cam.position);
		Play("wait 0.3");
		Assert.Equal(new Vector3(0, 0, -10), cam.position);
	}

	[Fact]
	public void StarsFallAndGoWhileTheSpinnerTurns() {
		Random.seed = 5;
		Load("Menu");
		Transform star = Find<Stars>("Stars").stars[0].transform;
		float top = star.position.y;
		Play("wait 1");
		Assert.True(star.position.y < top - 1);
		Assert.NotEqual(0, Find<Transform>("Spinner").rotation.eulerAngles.z);
		while (star.localScale.x == 1) Engine.Step();
		Play("wait 0.5");
		Assert.InRange(star.localScale.x, 0.2f, 0.3f);
		Play("wait 6");
		Assert.True(star == null);
	}

	[Fact]
	public void SpriteButtonDarkensWhilePressedAndClicksOnRelease() {
		Load("Menu");
		SpriteButton bell = Find<SpriteButton>("Bell");
		int clicks = 0;
		bell.buttonClick = sender => clicks++;
		// The press is made at the button's screen point. While held, the material turns 0.75
		// grey; releasing over the button gives one click and restores white.
		Vector3 at = Camera.main.WorldToScreenPoint(bell.transform.position);
		Input.PressMouse(at);
		Engine.Step();
		Assert.Equal(new Color(0.75f, 0.75f, 0.75f), bell.renderer.material.color);
		Input.ReleaseMouse();
		Engine.Step();
		Assert.Equal((1, Color.white), (clicks, bell.renderer.material.color));
		Input.PressMouse(at);
		Engine.Step();
		// Moving the pointer to the corner while pressed restores white, and the release that
		// follows, off the button, adds no click.
		Input.mousePosition = Vector3.zero;
		Engine.Step();
		Assert.Equal(Color.white, bell.renderer.material.color);
		Input.ReleaseMouse();
		Engine.Step();
		Assert.Equal(1, clicks);

		// A tk2d sprite button is tinted through the sprite's own color instead of a material; the
		// built object is 1 by 1 at (-3.5, 1.5).
		tk2dSprite sprite = Scenes.Make("TkButton", null, -3.5f, 1.5f, 1, 1, typeof(tk2dSprite), typeof(BoxCollider2D), typeof(SpriteButton)).GetComponent<tk2dSprite>();
		Input.PressMouse(Camera.main.WorldToScreenPoint(sprite.transform.position));
		Engine.Step();
		Assert.Equal(new Color(0.75f, 0.75f, 0.75f), sprite.color);
		Input.mousePosition = Vector3.zero;
		Engine.Step();
		Assert.Equal(Color.white, sprite.color);
		Input.ReleaseMouse();
	}

	[Fact]
	public void HelpersMeasureTheMenu() {
		Load("Menu");
		Camera cam = Camera.main;
		// The orthographic camera sees 9.6 by 6.4 units, matching the 960x640 screen at 100 pixels
		// a unit.
		Assert.Equal(new Vector3(9.6f, 6.4f, 0), cam.OrthographicBounds().size);
		GameObject window = GameObject.Find("MapWindow");
		Assert.True(window.renderer.IsVisibleFrom(cam));
		window.transform.position = new Vector3(20, 0, 0);
		Assert.False(window.renderer.IsVisibleFrom(cam));
		window.transform.position = Vector3.zero;
		// The 4 by 2.5 window at 100 pixels a unit is 400 by 250 pixels, centred on 960x640: x =
		// (960 - 400) / 2 = 280 and y = (640 - 250) / 2 = 195.
		Assert.Equal("(x:280.00, y:195.00, width:400.00, height:250.00)", Manager.GUIRectWithObject(window, cam).ToString());
		Assert.Equal(new Vector3(4, 2.5f, 0), Manager.GroupBounds(window.transform).size);
		// GroupBounds merges the window's own renderer with its children's; with that renderer
		// shrunk to zero, only the children remain, 3 by 1.6.
		window.GetComponent<Renderer>().size = Vector3.zero;
		Assert.Equal(new Vector3(3, 1.6f, 0), Manager.GroupBounds(window.transform).size);
		Assert.Same(GameObject.Find("MapNo"), Manager.FindInChildren(GameObject.Find("MapAlert"), "MapNo"));
	}

	[Fact]
	public void GUIXClampsTheScrollToTheContentPastTheBars() {
		Rect view = new Rect(0, 0, 100, 100), content = new Rect(0, 0, 300, 300);
		// This is a 100-square view over 300-square content. With both bars, x 500 is cut to 215
		// and -5 raised to 0. With only the vertical bar, x 500 is kept and y 250 is cut to 200,
		// content 300 less view 100.
		Assert.Equal(new Vector2(215, 0), GUIX.BeginScrollView(view, new Vector2(500, -5), content, true, true));
		GUIX.EndScrollView();
		Assert.Equal(new Vector2(500, 200), GUIX.BeginScrollView(view, new Vector2(500, 250), content, false, true));
		GUIX.EndScrollView();
	}

	[Fact]
	public void CarrotCountReadsTheLevelDataAndClampsTheLevel() {
		// Counts come from each house's level data. Level 9 is clamped to the last level, giving
		// 10 for InHouse2, and an unknown house gives 0.
		Assert.Equal(4, Manager.CarrotCountForHouseName("InHouse2", 0));
		Assert.Equal(8, Manager.CarrotCountForHouseName("InHouse3", 1));
		Assert.Equal(10, Manager.CarrotCountForHouseName("InHouse2", 9));
		Assert.Equal(0, Manager.CarrotCountForHouseName("NoSuchHouse", 0));
	}
}
