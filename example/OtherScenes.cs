/*
 * Builds three of the scenes that Scenes.Build dispatches to, using the Parts helpers: the
 * ghost-select screen with its intro, a store test screen and a video test screen. Each method
 * only creates objects and fills the public fields of the scripts it adds. The scripts then decide
 * for themselves what is shown, moved or hidden.
 */
using UnityEngine;
using static Example.Parts;

namespace Example
{
	static partial class Scenes
	{
		/// <summary>SelectScene: the intro, six ghosts behind arrows, the tomb, the difficulty sign.</summary>
		static void SelectScene()
		{
			GameObject manager = Obj("selectManager", null, 0, 0);
			SelectManagerScript select = manager.AddComponent<SelectManagerScript>();
			select.audioSource = Audio(MainCamera(new AudioClip("BGM1", 60)).gameObject);
			// The manager object gets its own AudioSource, kept for the arrow sounds.
			select.arrowAS = Audio(manager);
			// Five clips, selectAudio0 to selectAudio4.
			select.audioClip = Clips("selectAudio", 5);
			select.menuScript = Menu(menuScreen.MODE);
			select.tirai = Quad("tirai", null, 0, 0, -9, new Color(0, 0, 0, 1));
			select.ghost = Sprite("ghost", null, 0, 0, 2);
			// The ghost and its glow each get six sprites, ghost0 to ghost5 and ghostGlow0 to
			// ghostGlow5.
			select.ghostSprite = Sprites("ghost", 6);
			select.ghostGlow = Sprite("ghostGlow", null, 0, 0, 2.1f);
			select.ghostGlowSprite = Sprites("ghostGlow", 6);
			// The lock is an empty parent, so the spirit-lock art, the lock-spirit icon and the
			// cost text below all move and hide with it.
			select.ghostLock = Obj("ghostLock", null, 0, 0, 1);
			select.spiritLock = Sprite("spiritLock", select.ghostLock.transform, 0, 0);
			select.lockSpirit = Sprite("lockSpirit", select.ghostLock.transform, -0.6f, -1.5f);
			select.ghostTomb = Sprite("tomb", null, 0, -2.5f, 3);
			// A size of 0.8 makes the tomb and the mode sign larger targets than the default 0.4
			// boxes; the arrows keep the default size but sit on layer 18.
			Box(select.ghostTomb.gameObject, size: 0.8f);
			select.arrow = new[] { Sprite("arrowLeft", null, -2.6f, 0), Sprite("arrowRight", null, 2.6f, 0) };
			Box(select.arrow[0].gameObject, 18);
			Box(select.arrow[1].gameObject, 18);
			select.arrowSprite = Sprites("arrow", 2);
			select.mode = Sprite("modeSign", null, 2.5f, -3.5f, 3);
			Box(select.mode.gameObject, size: 0.8f);
			select.sperm = Sprite("curtainSperm", null, 0, -1, -9.5f);
			// The names and y arrays pair by index. Only entry 2, spiritCount, is shifted right to
			// 1.5, so it sits beside youHave at the same height 5.
			string[] names = { "selectTitle", "youHave", "spiritCount", "ghostName", "unlockCost", "modeName", "curtainText" };
			float[] y = { 6, 5, 5, 1.5f, -1.5f, -4, 0 };
			select.texts = new TextMesh[7];
			// The cost ("N to unlock") goes with the lock, shown only for a locked ghost.
			for (int i = 0; i < 7; i++) select.texts[i] = Text(names[i], i == 4 ? select.ghostLock.transform : null, i == 2 ? 1.5f : 0, y[i]);

			// The intro is a separate object from the select manager; its script gets a back
			// reference to the select script and shares the same curtain quad.
			GameObject title = Obj("title", null, 0, 0, -9.5f);
			Audio(title, new AudioClip("titleMusic", 20));
			TitleAnim2Script ta = title.AddComponent<TitleAnim2Script>();
			ta.selectScript = select;
			ta.tirai = select.tirai;
			ta.telrono = Sprite("logo", title.transform, 0, 0, -1);
			ta.textPresent = Text("presents", title.transform, 0, -0.9f);
			ta.co = Sprite("co", title.transform, -5, 0, -1);
			ta.head = Sprite("introHead", title.transform, 0, -8, -1);
			Audio(ta.head.gameObject, new AudioClip("introHeadAudio", 1));
			ta.pong = Sprite("pong", title.transform, 0, -3, -1);
			ta.sperm = Sprite("sperm", title.transform, -5.5f, -3, -3.5f);
			Audio(ta.sperm.gameObject, new AudioClip("introSpermAudio", 1));
			// The wink sprite is created without any object or renderer, so only the script holds
			// it.
			ta.wink = new Sprite("wink");
			select.taScript = ta;
		}

		/// <summary>PayScene: a pay button with the store plug-in on its object, and a status text.</summary>
		static void PayScene()
		{
			MainCamera(null);
			// Box returns the object it was given, so the collider, the pay script and the store
			// component all sit on one object.
			GameObject pay = Box(Sprite("payButton", null, 0, 0).gameObject, size: 1);
			pay.AddComponent<PaySceneScript>().text = Text("payText", null, 0, 2);
			pay.AddComponent<IAPCS>();
		}

		/// <summary>PokktScene: the video button and the status text, the video plug-in on the demo's object.</summary>
		static void PokktScene()
		{
			MainCamera(null);
			GameObject button = Box(Sprite("videoButton", null, 0, 0).gameObject, size: 1);
			// The width is doubled after Box has sized the collider from the unscaled transform,
			// so Box's scale compensation does not include this factor.
			button.transform.localScale = new Vector3(2, 1, 1);
			TextMesh status = Text("status", null, 0, 2);
			GameObject demo = Obj("pokktDemo", null, 0, 5);
			PokktDemoScript script = demo.AddComponent<PokktDemoScript>();
			script.textState = status;
			script.buttonVideo = button;
			// The demo script and the video component share the status text and the button; the
			// video one reaches the button through the Renderer that Sprite added.
			PokktScript video = demo.AddComponent<PokktScript>();
			video.StatusMessage = status;
			video.buttonVideo = button.GetComponent<Renderer>();
		}
	}
}
