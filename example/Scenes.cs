using System.Collections.Generic;
using UnityEngine;
using static Example.Parts;

namespace Example
{
	/// <summary>
	/// The scenes the scripts load, built in code: the objects their public fields name, wired the
	/// way the code reaches them. Art is blank; tappable things have small colliders at distinct
	/// points; objects are named after the fields that hold them.
	/// </summary>
	static partial class Scenes
	{
		public static bool Build(string name)
		{
			switch (name)
			{
				case "ModeScene": ModeScene(); return true;
				case "GameScene": PlayScene(false); return true;
				case "Game2Scene": PlayScene(true); return true;
				case "SelectScene": SelectScene(); return true;
				case "PayScene": PayScene(); return true;
				case "PokktScene": PokktScene(); return true;
			}
			return false;
		}

		static Camera MainCamera(AudioClip music)
		{
			GameObject cam = Obj("Main Camera", null, 0, 2, -10);
			Audio(cam, music);
			return cam.AddComponent<Camera>();
		}

		/// <summary>The back-key dialog: a question and Yes/No buttons.</summary>
		static MenuScript Menu(menuScreen screen)
		{
			GameObject menu = Obj("menu", null, 0, 0, -8, false);
			MenuScript m = menu.AddComponent<MenuScript>();
			m.screen = screen;
			m.texts = new[] { Text("menuQuestion", menu.transform, 0, 1), Text("yesText", menu.transform, -1.2f, -0.8f), Text("noText", menu.transform, 1.2f, -0.8f) };
			m.buttons = new[] { Sprite("yes", menu.transform, -1.2f, -0.5f), Sprite("no", menu.transform, 1.2f, -0.5f) };
			Box(m.buttons[0].gameObject);
			Box(m.buttons[1].gameObject);
			m.sprites = Sprites("menuButton", 4);
			return m;
		}

		static void ModeScene()
		{
			MainCamera(new AudioClip("BGM1", 60));
			GameObject manager = Obj("modeManager", null, 0, 0);
			ModeManagerScript mode = manager.AddComponent<ModeManagerScript>();
			mode.menuScript = Menu(menuScreen.MODE);
			mode.tirai = Quad("tirai", null, 0, 0, -9, new Color(0, 0, 0, 1));
			mode.selectMode = new GameObject[5];
			mode.texts = new TextMesh[5];
			string[] names = { "title", "normal", "valentine", "newYear", "halloween" };
			for (int i = 0; i < 5; i++)
			{
				mode.selectMode[i] = Sprite(names[i], null, 0, 4 - i * 1.5f).gameObject;
				if (i > 0) Box(mode.selectMode[i], size: 0.8f);
				mode.texts[i] = Text(names[i] + "Text", mode.selectMode[i].transform, 0, 0);
			}
			mode.popUp = Sprite("popUp", null, 2.5f, 6.5f, -5, false);
			Box(mode.popUp.gameObject, size: 0.8f);
			mode.popUpSprite = Sprites("popUp", 2);
			mode.promoText = Text("promoText", mode.popUp.transform, 0, -0.5f);
		}
	}
}
