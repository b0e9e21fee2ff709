// Shared set-up: every test starts a fresh engine, a fresh PlayerPrefs file and fresh game state,
// and reads what the text screen printed.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable {
	static readonly TextWriter stdout = Console.Out;
	readonly StringWriter output = new StringWriter();

	protected GameTest() {
		Environment.SetEnvironmentVariable("PLAYERPREFS", Path.GetTempFileName());
		PlayerPrefs.Reload();
		Engine.Reset();
		SaveFile.current = null;
		SaveLoad.savedGames = new List<SaveFile>();
		AutoFade.Fading = false;
		Responsive.screenSizeDidChange = null;
		Scenes.Register();
		Console.SetOut(output);
	}

	/// <summary>Starts a scene as the game would and runs its first frame.</summary>
	protected void Load(string scene) {
		Engine.LoadNow(scene);
		Engine.Step();
	}

	/// <summary>Runs play's commands, one a line.</summary>
	protected void Play(string commands) {
		foreach (string line in commands.Split('\n')) {
			Program.Command(line.Trim());
		}
	}

	protected string Out => output.ToString();

	protected static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

	/// <summary>A script that threw (the engine prints it and goes on, as Unity does) fails the test.</summary>
	public void Dispose() {
		Console.SetOut(stdout);
		Assert.DoesNotContain("[error]", Out);
	}
}
