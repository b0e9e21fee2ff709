// The start program: does the host's part. It registers the scenes, starts the Menu as the game
// starts, then reads commands from standard input, one a line, and runs frames between them.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {
	static readonly CultureInfo inv = CultureInfo.InvariantCulture;

	public static void Main() {
		// Scenes must be registered before the Menu is loaded. The single Step then runs a first
		// frame before any input is read.
		Scenes.Register();
		Engine.LoadNow("Menu");
		Engine.Step();
		string line;
		// The loop ends at end of input or once the engine has quit. If input runs out first, the
		// program quits itself.
		while (!Engine.HasQuit && (line = Console.ReadLine()) != null) {
			Command(line.Trim());
		}
		if (!Engine.HasQuit) {
			Application.Quit();
		}
	}

	/// <summary>
	/// Numbers are parsed with the invariant culture, so "0.5" reads the same under any locale.
	/// Malformed text throws.
	/// </summary>
	static float F(string s) => float.Parse(s, inv);

	public static void Command(string line) {
		// The line splits into at most two parts: the command and the rest of the line. Blank
		// lines and lines starting with # are skipped.
		string[] a = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0 || a[0].StartsWith("#")) return;
		string arg = a.Length > 1 ? a[1] : "";
		string[] args = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (a[0]) {
			case "click":
				// click takes the first button whose name equals the whole argument. It reports
				// when none is found or Click returns false, and steps one frame either way.
				tk2dButton b = Engine.Objects.Select(g => g.GetComponent<tk2dButton>()).FirstOrDefault(x => x != null && x.name == arg);
				if (b == null || !b.Click()) Console.WriteLine("[play] no button " + arg);
				Engine.Step();
				break;
			case "tap":
				// Without exactly two numbers, tap uses the screen center by integer division; for
				// 1024 by 768 that is (512, 384). It takes two frames: one pressed and one
				// released.
				Input.PressMouse(args.Length == 2 ? new Vector3(F(args[0]), F(args[1])) : new Vector3(Screen.width / 2, Screen.height / 2));
				Engine.Step();
				Input.ReleaseMouse();
				Engine.Step();
				break;
			case "hold":
				Input.PressMouse(new Vector3(Screen.width / 2, Screen.height / 2));
				Input.PressKey(KeyCode.Space);
				// Both the mouse and Space stay held for the given number of seconds.
				Engine.Run(F(arg));
				Input.ReleaseMouse();
				Input.ReleaseKey(KeyCode.Space);
				Engine.Step();
				break;
			case "key":
				// Key names are matched case-insensitively. An unknown name throws.
				KeyCode k = Enum.Parse<KeyCode>(arg, true);
				Input.PressKey(k);
				Engine.Step();
				Input.ReleaseKey(k);
				Engine.Step();
				break;
			case "type":
				GUI.Type(arg);
				Engine.Step();
				break;
			case "wait":
				// wait only runs time forward and adds no extra Step.
				Engine.Run(F(arg));
				break;
			case "screen":
				Screen.width = int.Parse(args[0]);
				Screen.height = int.Parse(args[1]);
				Engine.Step();
				break;
			case "look":
				Look();
				break;
			case "quit":
				Application.Quit();
				break;
			default:
				Console.WriteLine("[play] unknown command " + a[0]);
				break;
		}
	}

	/// <summary>Prints each visible object: name, position, size and text.</summary>
	static void Look() {
		Camera cam = Camera.main;
		// The object list is copied first, so objects made while printing do not disturb the loop.
		foreach (GameObject g in Engine.Objects.ToList()) {
			Renderer r = g.GetComponent<Renderer>();
			// TextMesh text is used first, then tk2dTextMesh, then UI Text.
			string text = g.GetComponent<TextMesh>()?.text ?? g.GetComponent<tk2dTextMesh>()?.text ?? g.GetComponent<UnityEngine.UI.Text>()?.text;
			if (r == null && text == null) continue;
			// Objects with no renderer or text are skipped, as are rendered objects outside the
			// camera frustum. Text without a renderer is always printed, with a size of 0 by 0.
			if (r != null && cam != null && !GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(cam), r.bounds)) continue;
			Vector3 p = g.transform.position, s = r != null ? r.bounds.size : Vector3.zero;
			Console.WriteLine(string.Format(inv, "[look] {0} at ({1:F2}, {2:F2}) size {3:F2}x{4:F2}{5}", g.name, p.x, p.y, s.x, s.y,
				string.IsNullOrEmpty(text) ? "" : ": " + text.Replace("\n", " / ")));
		}
	}
}
