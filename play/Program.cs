// The start: does the engine's part by loading the scenes, then plays the commands read from
// standard input, one a line. What the scripts log appears as it happens.
using System;
using System.Globalization;
using UnityEngine;

public static class Program {
	public static void Main(string[] args) {
		Scenes.Register();
		// Register has to come first, because Load looks the scene up by name among the registered
		// builders.
		Engine.Load(args.Length > 0 ? args[0] : "Menu");
		string line;
		// Runs until standard input ends, when ReadLine returns null.
		while((line = Console.ReadLine()) != null) {
			// Only a missing word (as in "move 10") or a word that will not parse prints the
			// usage. Any other exception is not caught here.
			try { Command(line); }
			catch(Exception e) when (e is IndexOutOfRangeException || e is FormatException) {
				Console.WriteLine("usage: move X Y | click X Y | touch X Y | wait S | send OBJECT METHOD [ARG] | show OBJECT | screen W H");
			}
		}
	}

	// Each command but show runs at least one frame.
	public static void Command(string line) {
		// Extra spaces are dropped, so "click  240   400" still gives three words. Words past
		// those a command reads are ignored.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(w.Length == 0) return;
		switch(w[0]) {
		case "move":
		case "click":
			Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0);
			// The button counts as down for one frame only, so click is a press in that frame and
			// move never presses. With the scene camera on a 480 x 800 screen, "click 240 400"
			// aims at the world point (-1, -5).
			Input.mouseDown = w[0] == "click";
			Engine.Frame();
			Input.mouseDown = false;
			break;
		case "touch":
			Input.touches = new[] { new Touch { position = new Vector2(Number(w[1]), Number(w[2])), phase = TouchPhase.Began } };
			Engine.Frame();
			Input.touches = new Touch[0];
			break;
		case "wait":
			// Frames are 0.02 s each, so "wait 1" runs 50 frames.
			Engine.Run(Number(w[1]));
			break;
		case "send":
			// GameObject.Find sees only active objects, so send cannot reach an inactive one,
			// while show can.
			GameObject target = GameObject.Find(w[1]);
			// A fourth word that parses as a bool, in any case, is passed as a bool. Any other
			// fourth word is passed as text.
			bool flag;
			if(target == null) Console.WriteLine("no active object " + w[1]);
			else if(w.Length < 4) target.SendMessage(w[2]);
			else target.SendMessage(w[2], bool.TryParse(w[3], out flag) ? (object)flag : w[3]);
			Engine.Frame();
			break;
		case "show":
			Show(w[1]);
			break;
		case "screen":
			Screen.width = int.Parse(w[1]);
			Screen.height = int.Parse(w[2]);
			Engine.Frame();
			break;
		default:
			Console.WriteLine("unknown command " + w[0]);
			break;
		}
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same on any machine.
	/// </summary>
	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	// One line: active, place, and what the object's components show a player.
	static void Show(string name) {
		GameObject go = Engine.Find(name);
		if(go == null) {
			Console.WriteLine("no object " + name);
			return;
		}
		Transform t = go.transform;
		string s = name + ": " + (go.activeInHierarchy ? "active" : "inactive") + ", position " + t.position
			+ ", rotation " + t.rotation.eulerAngles.z.ToString(CultureInfo.InvariantCulture) + ", scale " + t.localScale;
		TextMesh text = go.GetComponent<TextMesh>();
		if(text != null) s += ", text \"" + text.text + "\"";
		Renderer r = go.renderer;
		// Reads sharedMaterial, not material, so showing an object never gives its renderer its
		// own copy of the material.
		if(r != null) s += ", renderer " + (r.enabled ? "on" : "off") + ", texture " + Name(r.sharedMaterial.mainTexture);
		GUITexture g = go.GetComponent<GUITexture>();
		if(g != null) s += ", inset " + g.pixelInset + ", texture " + Name(g.texture);
		GUIText gt = go.GetComponent<GUIText>();
		if(gt != null) s += ", offset " + gt.pixelOffset + ", font size " + gt.fontSize;
		Console.WriteLine(s);
	}

	static string Name(Texture texture) { return texture == null ? "none" : texture.name; }
}
