using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static, like the scripts' own statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test opens a scene of the start (play/) and drives it with the start's own commands.
public abstract class Harness {
	static bool registered;
	readonly StringWriter log = new StringWriter();
	int mark;

	protected Harness() {
		if(!registered) Scenes.Register();
		registered = true;
		Console.SetOut(log);
		Time.timeScale = 1f;
		Application.isPlaying = true;
		Application.isEditor = false;
		Screen.width = 480;
		Screen.height = 800;
		GameSetting.bSoundOff = false;
		BrickMatch.levelEnded = BrickMatch.moveToNextLevel = false;
		UnityEngine.Random.seed = 7;
	}

	protected void Open(string scene) { Engine.Load(scene); }

	// Runs the commands and returns what was logged since the last look.
	protected string Play(params string[] lines) {
		foreach(string line in lines) Program.Command(line);
		return Logged();
	}

	protected string Logged() {
		string all = log.ToString();
		string news = all.Substring(mark);
		mark = all.Length;
		return news;
	}

	protected static GameObject Find(string name) { return Engine.Find(name); }
}
