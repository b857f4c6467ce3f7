using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// Does the engine's part: loads a scene, runs its frames and turns one typed command a line
	/// into taps, keys and physics contacts. Time passes only with `wait`; every other command
	/// takes one frame (a tap two: the press and the release).
	/// </summary>
	public static class Host
	{
		/// <summary>A point that no collider holds: a tap on the empty background.</summary>
		static readonly Vector3 Empty = new Vector3(-4.6f, -4.6f, 0);

		public static bool Start(string scene)
		{
			Engine.Reset();
			Pokkt.PokktManager.ResetStandIn();
			Prime31.FacebookAndroid.ResetStandIn();
			Soomla.Store.Market.PaysForTests = false;
			// A new start of the program: no handler of an earlier run is still subscribed.
			Soomla.Store.StoreEvents.OnMarketPurchase = delegate { };
			Engine.SceneBuilder = Scenes.Build;
			if (Engine.LoadScene(scene)) return true;
			Engine.Print("error: no scene named " + scene + " (ModeScene, GameScene, SelectScene, Game2Scene, PayScene, PokktScene)");
			return false;
		}

		/// <summary>Runs a scene on the given commands and gives back every line it printed.</summary>
		public static List<string> Run(string scene, string commands)
		{
			if (Start(scene))
				foreach (string line in commands.Split('\n'))
					if (!Command(line)) break;
			return Engine.Lines.ToList();
		}

		/// <summary>Carries out one command; false once the game has quit.</summary>
		public static bool Command(string line)
		{
			string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) return !Engine.QuitRequested;
			string arg = words.Length > 1 ? words[1] : null;
			switch (words[0])
			{
				case "tap":
					Vector3 p = arg == null ? Empty : Point(arg);
					Engine.Press(p); Engine.Step();
					Engine.Release(p); Engine.Step();
					break;
				case "press": Engine.Press(Point(arg)); Engine.Step(); break;
				case "release": Engine.Release(Point(arg)); Engine.Step(); break;
				case "key":
					if (arg != "escape") { Engine.Print("error: only `key escape` (the back key)"); break; }
					Engine.PressKey(KeyCode.Escape); Engine.Step();
					break;
				case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
				case "hit":
					GameObject a = Find(arg), b = Find(words.Length > 2 ? words[2] : "spiritBall");
					if (a != null && b != null) { Engine.Contact(a, b); Engine.Step(); }
					break;
				case "fps": Engine.DeviceFps = float.Parse(arg, CultureInfo.InvariantCulture); break;
				case "show": Show(); break;
				case "quit": return false;
				default: Engine.Print("error: unknown command " + words[0] + " (tap, press, release, key escape, wait, hit, fps, show, quit)"); break;
			}
			return !Engine.QuitRequested;
		}

		static void Wait(float seconds)
		{
			float waited = 0;
			while (waited < seconds - 1e-4f && !Engine.QuitRequested)
			{
				Engine.Step();
				waited += Time.unscaledDeltaTime;
			}
		}

		static GameObject Find(string name)
		{
			GameObject go = Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy)
				?? Engine.Objects.FirstOrDefault(o => o.name == name);
			if (go == null) Engine.Print("error: no object named " + name);
			return go;
		}

		static Vector3 Point(string name)
		{
			GameObject go = name == null ? null : Find(name);
			if (go == null) return Empty;
			Collider2D c = go.GetComponent<Collider2D>();
			return go.transform.position + (c != null ? (Vector3)c.offset : Vector3.zero);
		}

		/// <summary>The stand-in's screen: every active object with what it shows.</summary>
		static void Show()
		{
			foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy))
			{
				string line = go.name + " at " + go.transform.position + " scale " + go.transform.lossyScale;
				TextMesh t = go.GetComponent<TextMesh>();
				if (t != null) line += " text \"" + t.text.Replace("\n", "\\n") + "\" colour " + t.color;
				SpriteRenderer s = go.GetComponent<SpriteRenderer>();
				Renderer r = go.GetComponent<Renderer>();
				if (s != null) line += " sprite " + (s.sprite == null ? "none" : s.sprite.name) + " colour " + (s.color * s.material.color);
				else if (r != null) line += " colour " + r.material.color;
				Engine.Print("  " + line);
			}
		}
	}

	static class Program
	{
		static int Main(string[] args)
		{
			if (args.Length == 0) { Console.Error.WriteLine("usage: dotnet run --project example -- <SceneName>"); return 2; }
			if (!Host.Start(args[0])) return 2;
			string line;
			while ((line = Console.ReadLine()) != null)
				if (!Host.Command(line)) break;
			return 0;
		}
	}
}
