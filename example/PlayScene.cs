/*
 * Builds the playing field shared by GameScene and Game2Scene: the camera, field, ball, three
 * players, texts, buttons, shop, leaderboard, ghosts, panorama and plug-in components. Most parts
 * go into one dictionary under the names of the manager's public fields and are handed to Wire
 * once everything exists, so a key spelt differently from its field leaves that field unset. The
 * Panorama step writes further keys into the same dictionary and builds its own dictionary for the
 * panorama script. The `second` flag picks which manager and panorama scripts are added, and only
 * the first scene gets the intro.
 */
using System.Collections.Generic;
using UnityEngine;
using static Example.Parts;

namespace Example
{
	static partial class Scenes
	{
		/// <summary>
		/// GameScene (GameManagerScript, the intro, PanoramaScript) or Game2Scene
		/// (Game2ManagerScript, Panorama2Script): the same field, players, ball and buttons.
		/// </summary>
		static void PlayScene(bool second)
		{
			// Keys must equal the manager's field names, and each value must have that field's own
			// type for Wire's SetValue.
			var parts = new Dictionary<string, object>();
			// Only Game2Scene gives the camera music; GameScene passes null, so its camera's
			// AudioSource has no clip.
			MainCamera(second ? new AudioClip("BGM2", 60) : null);
			GameObject manager = Obj("gameManager", null, 0, 0);
			Audio(manager);

			// The field: tree, ground, tiang pole, the ball with its shadow, trail and particles.
			SpriteRenderer tree = Sprite("tree", null, 4, 1, 20);
			// Layers separate what the ball can meet: the tree is 8, the tiang 9 (a trigger), the
			// ground 10 and the players' parts 11 to 17, while the ball keeps layer 0.
			Box(tree.gameObject, 8);
			Audio(tree.gameObject);
			parts["tree"] = tree;
			Box(Obj("ground", null, 0, -3.6f, 20), 10);
			// The tiang sprite starts inactive, with its trigger already in place for when it is
			// shown.
			TiangScript tiang = Sprite("tiang", null, -3.15f, 4, 19, false).gameObject.AddComponent<TiangScript>();
			Box(tiang.gameObject, 9, true);
			Audio(tiang.gameObject, new AudioClip("tiangAudio", 1));
			tiang.glow = Sprite("tiangGlow", tiang.transform, 0, 0);
			// The tiang's ground particle is a top-level object at the tiang's x, not its child.
			tiang.groundParticle = Obj("tiangParticle", null, -3.15f, -0.2f).AddComponent<ParticleSystem>();
			parts["tiangScript"] = tiang;

			// The ball is named spiritBall, which is also the default second object of Host's hit
			// command, so `hit tree` makes the tree and the ball touch.
			GameObject ball = Obj("spiritBall", null, -1.8f, 1, 20);
			Rigidbody2D body = ball.AddComponent<Rigidbody2D>();
			Box(ball);
			Audio(ball);
			SpiritScript spirit = ball.AddComponent<SpiritScript>();
			SpriteRenderer ballSprite = Sprite("spiritSprite", ball.transform, 0, 0);
			spirit.animSpirit = ballSprite.gameObject.AddComponent<Animator>();
			// The spiritBall field takes the Rigidbody2D, while spiritRenderer takes the child
			// sprite's Transform rather than the renderer.
			parts["spiritBall"] = body;
			parts["spiritRenderer"] = ballSprite.transform;
			parts["spiritParticle"] = Obj("spiritParticle", ball.transform, 0, 0).AddComponent<ParticleSystem>();
			// The shadow and the trail are top-level objects placed at the ball's starting x, so
			// they are not children of the ball; the trail starts inactive.
			parts["spiritShadow"] = Sprite("spiritShadow", null, -1.8f, -0.3f, 20).transform;
			parts["spiritTrail"] = Obj("spiritTrail", null, -1.8f, 1, 20, false).AddComponent<TrailRenderer>();
			parts["groundParticle"] = Obj("groundParticle", null, 0, -0.3f).AddComponent<ParticleSystem>();
			parts["treeParticle"] = Obj("treeParticle", null, 3.8f, 1).AddComponent<ParticleSystem>();

			// The players: pocong (head, body, leg), copink, pocink (head, body, leg).
			PocongScript pocong = Pocong();
			CopinkScript copink = Copink();
			PocinkScript pocink = Pocink();
			// Pocong is stored twice, once as its script and once as its Transform, to fill two
			// fields of different types.
			parts["pocongScript"] = pocong;
			parts["pocong"] = pocong.transform;
			parts["copinkScript"] = copink;
			parts["pocinkScript"] = pocink;

			// Score texts and the result screen.
			TextMesh[] texts = new TextMesh[11];
			texts[0] = Text("score", null, 0, 7.5f, "0");
			Audio(texts[0].gameObject);
			texts[1] = Text("bestScore", null, -3, 7.5f);
			texts[2] = Text("todayBest", null, -3, 7);
			texts[3] = Text("hint", null, 0, 3);
			// The hint starts with alpha 0, so it exists but cannot be seen.
			texts[3].color = new Color(1, 1, 1, 0);
			texts[4] = Text("tapToJump", null, 0, 2.5f, "", false);
			texts[5] = Text("powerUpQuestion", null, 0, 3.5f, "", false);
			texts[6] = Text("playAgainQuestion", null, 0, -0.3f, "", false);
			texts[7] = Text("errorLog", null, 0, 5.5f);
			texts[8] = Text("rateText", null, 0, 2, "", false);
			texts[10] = Text("curtainText", null, 0, 0);
			parts["texts"] = texts;
			SpriteRenderer[] powerups = new SpriteRenderer[3];
			for (int i = 0; i < 3; i++)
				{
				// Three power-up icons sit at local x -1.5, 0 and 1.5 as children of the power-up
				// question text, so they hide with it; six sprites are given to choose from.
				powerups[i] = Sprite("powerUp" + (i + 1), texts[5].transform, -1.5f + i * 1.5f, -1);
				Box(powerups[i].gameObject);
			}
			parts["powerupSpriteRenderer"] = powerups;
			parts["powerupSprite"] = Sprites("powerUp", 6);

			// Buttons.
			string[] small = { "fbButton", "lbButton", "ssButton", "vbButton", "sdButton" };
			// Names and coordinates pair by index: fbButton (-3, -4), lbButton (-2, -4), ssButton
			// (-1, -4), vbButton (3, 8) and sdButton (4, 8). Each field gets the GameObject that
			// Box returns.
			float[,] at = { { -3, -4 }, { -2, -4 }, { -1, -4 }, { 3, 8 }, { 4, 8 } };
			for (int i = 0; i < small.Length; i++)
				parts[small[i]] = Box(Sprite(small[i], null, at[i, 0], at[i, 1], 1).gameObject);
			// The rate and later buttons start inactive at z -5.
			parts["rateButton"] = Box(Sprite("rateButton", null, -1, 0.5f, -5, false).gameObject);
			parts["laterButton"] = Box(Sprite("laterButton", null, 1, 0.5f, -5, false).gameObject);
			// The game-over and continue buttons use the same builder, but only the continue
			// button's script is kept in a variable, because the bar is parented to it.
			parts["gameoverButton"] = Button("gameoverButton", 0, -2);
			ContinueScript cont = Button("continueButton", 0, -1);
			parts["continueButton"] = cont;
			parts["barFull"] = Sprite("barFull", cont.transform, 0, -0.4f).transform;
			// The video button starts inactive; its free10 text fills texts[9] as its child, so it
			// appears and disappears with the button.
			GameObject pokkt = Box(Sprite("pokktButton", null, 2, -2, 1, false).gameObject);
			texts[9] = Text("free10", pokkt.transform, 0, 0);
			parts["pokktButton"] = pokkt;

			// Spirit counter, shop, leaderboard, back-key menu, curtain.
			SpiritCurrencyScript currency = Obj("spiritCounter", null, 3, 6.5f, 10).AddComponent<SpiritCurrencyScript>();
			currency.spirit = Box(Sprite("spirit", currency.transform, 0, 0).gameObject);
			currency.currency = new TextMesh[9];
			for (int i = 0; i < 9; i++) currency.currency[i] = Text("currency" + i, currency.transform, 0.6f, 0);
			parts["spiritCurrencyScript"] = currency;
			// The shop links back to this counter, so the counter must exist first.
			parts["buyCurrencyScript"] = Shop(currency);
			// The leaderboard starts inactive. Its six rows run from local y 2.5 down to -2.5,
			// with the avatar, name and score at x -2, -1 and 2.
			GameObject board = Box(Sprite("leaderBoards", null, 0, 5, -3, false).gameObject);
			Renderer[] avatars = new Renderer[6];
			TextMesh[] names = new TextMesh[6], scores = new TextMesh[6];
			for (int i = 0; i < 6; i++)
			{
				avatars[i] = Sprite("avatar" + i, board.transform, -2, 2.5f - i);
				names[i] = Text("userName" + i, board.transform, -1, 2.5f - i);
				scores[i] = Text("userScore" + i, board.transform, 2, 2.5f - i);
			}
			parts["leaderBoards"] = board;
			parts["userAvatar"] = avatars;
			parts["userName"] = names;
			parts["userScore"] = scores;
			// The back-key dialog is built in its GAME mode.
			parts["menuScript"] = Menu(menuScreen.GAME);
			// This is the black curtain quad; in GameScene, Title later moves it under the intro
			// object.
			Renderer tirai = Quad("tirai", null, 0, 0, -9, new Color(0, 0, 0, 1));
			parts["tirai"] = tirai;

			// Ghosts of the graveyard, sounds, plus and minus markers.
			KuntilanakScript[] kunti = new KuntilanakScript[3];
			// Each ghost gets pos 0, 2 or 4 and starts off screen at y -10.
			for (int i = 0; i < 3; i++) kunti[i] = Kuntilanak(i);
			parts["kuntilanakScript"] = kunti;
			// Two rays, both inactive, at x -1 and 1.
			parts["ray"] = new[] { Obj("ray0", null, -1, 6, 24, false), Obj("ray1", null, 1, 6, 24, false) };
			parts["treeTexture"] = new[] { new Texture2D("tree0"), new Texture2D("tree1") };
			parts["treeAudio"] = Clips("treeAudio", 2);
			parts["spiritAudio"] = Clips("spiritAudio", 2);
			parts["pocongAudio"] = Clips("pocongAudio", 2);
			// endAudio has eleven clips, endAudio0 to endAudio10; the other clip groups here have
			// two or five.
			parts["endAudio"] = Clips("endAudio", 11);
			parts["miscAudio"] = Clips("miscAudio", 5);
			parts["kuntilanakAudio"] = Clips("kuntilanakAudio", 2);
			// The marker is built inactive and passed to MakePrefab, and the field gets the
			// object. plusMinusParent is a separate empty object, active, at the origin.
			GameObject plusMinus = Sprite("plusMinus", null, 0, 0, 0, false).gameObject;
			PlusMinusScript pm = plusMinus.AddComponent<PlusMinusScript>();
			pm.plusMinus = plusMinus.GetComponent<SpriteRenderer>();
			pm.plusMinusSprite = Sprites("plusMinus", 2);
			Engine.MakePrefab(plusMinus);
			parts["plusMinusPrefab"] = plusMinus;
			parts["plusMinusParent"] = Obj("plusMinusParent", null, 0, 0);
			parts["panoramaLow"] = Obj("panoramaLow", null, 0, 0, 26, false);
			parts["sperm"] = Sprite("curtainSperm", null, 0, -1, -9.5f);
			parts["bgmClip"] = new AudioClip("BGMLoop", 60);

			// The panorama, then the manager, its plug-ins and the intro.
			parts["gmScript"] = second ? (object)manager.AddComponent<Game2ManagerScript>() : manager.AddComponent<GameManagerScript>();
			// Panorama also adds moon, moonSprite and panoramaScript to parts, so it must run
			// before either Wire call.
			Panorama(second, parts);
			if (second)
			{
				// This branch builds no intro, so parts holds no taScript entry and Wire leaves
				// any such field untouched.
				Game2ManagerScript gm = Wire((Game2ManagerScript)parts["gmScript"], parts);
				pocong.gm2Script = gm;
				spirit.gm2Script = gm;
			}
			else
			{
				GameManagerScript gm = (GameManagerScript)parts["gmScript"];
				// The intro is built before Wire so that its script is in parts under taScript
				// when the manager is filled.
				parts["taScript"] = Title(gm, (BuyCurrencyScript)parts["buyCurrencyScript"], tirai);
				Wire(gm, parts);
				// The player and the ball get the manager through separately named fields:
				// gmScript here and gm2Script in the other branch.
				pocong.gmScript = gm;
				spirit.gmScript = gm;
			}
			// The plug-in components sit on the manager object and are added after Wire. Only the
			// video one gets fields here: the free10 text and the video button's renderer.
			manager.AddComponent<FBCS>();
			manager.AddComponent<IAPCS>();
			PokktCS video = manager.AddComponent<PokktCS>();
			video.StatusMessage = texts[9];
			video.buttonVideo = pokkt.GetComponent<Renderer>();
			// The fps text is created here, at (-4, 8.5), only for the display script.
			manager.AddComponent<FPSDisplayScript>().textStyle = Text("fps", null, -4, 8.5f);
			// The ad component gets its own object, below the field at y -5.
			Obj("admob", null, 0, -5).AddComponent<AdmobCS>();
		}

		static ContinueScript Button(string name, float x, float y)
		{
			// The button starts inactive at z 1. Box runs before the script is added and returns
			// the object, so the ContinueScript shares that object with the collider.
			ContinueScript c = Box(Sprite(name, null, x, y, 1, false).gameObject).AddComponent<ContinueScript>();
			c.buttonText = Text(name + "Text", c.transform, 0, 0);
			// The cost text sits 0.8 to the right of the label.
			c.buttonCost = Text(name + "Cost", c.transform, 0.8f, 0);
			return c;
		}

		static BuyCurrencyScript Shop(SpiritCurrencyScript currency)
		{
			// The shop starts inactive at (0, 6) with a 0.4 box on layer 0.
			GameObject shop = Box(Sprite("shop", null, 0, 6, 8, false).gameObject);
			BuyCurrencyScript buy = shop.AddComponent<BuyCurrencyScript>();
			buy.spiritCurrencyScript = currency;
			buy.spirits = new GameObject[8];
			buy.spiritsName = new TextMesh[8];
			buy.spiritsDesc = new TextMesh[8];
			for (int i = 0; i < 8; i++)
			{
				// Every pack starts on the left; SetBuyCurrency flips the odd ones to the right.
				GameObject pack = Sprite("pack" + i, shop.transform, -1.5f, -1 - i * 0.5f, -1).gameObject;
				// The scale is set before Box, which divides by it: the pack's box becomes 2 by
				// about 2.6 local units, still 0.4 by 0.4 in the world. Packs step down by 0.5,
				// from local y -1 to -4.5.
				pack.transform.localScale = new Vector3(0.2f, 0.1538462f, 1);
				Box(pack);
				buy.spirits[i] = pack;
				buy.spiritsName[i] = Text("packName" + i, pack.transform, 0, 1);
				buy.spiritsDesc[i] = Text("packDesc" + i, pack.transform, 0, -1);
			}
			buy.log = Text("shopLog", shop.transform, 0, -5.5f, "", false);
			return buy;
		}

		static KuntilanakScript Kuntilanak(int index)
		{
			GameObject go = Obj("kuntilanak" + index, null, 0, -10, 9);
			Audio(go);
			KuntilanakScript k = go.AddComponent<KuntilanakScript>();
			k.pos = index * 2;
			k.head = Sprite("kuntilanakHead" + index, go.transform, 0, 1);
			k.body = Sprite("kuntilanakBody" + index, go.transform, 0, 0);
			k.shadow = Sprite("kuntilanakShadow" + index, go.transform, 0, -1);
			// All three ghosts share the sprite names kuntilanakHead0/1 and kuntilanakBody0/1,
			// while their renderers carry the index.
			k.headSprite = Sprites("kuntilanakHead", 2);
			k.bodySprite = Sprites("kuntilanakBody", 2);
			return k;
		}

		/// <summary>
		/// A player on the ground: a body that jumps, a sound, an animated head and body; with a
		/// head layer, its head, body and leg are the ball's triggers on that layer and the next two.
		/// </summary>
		static GameObject Player(string name, float x, float z, bool active, int headLayer, out SpriteRenderer head, out SpriteRenderer body)
		{
			// Players stand at y 0.5 with the given x and z; copink and pocink pass false and
			// start inactive.
			GameObject go = Obj(name, null, x, 0.5f, z, active);
			go.AddComponent<Rigidbody2D>();
			Audio(go);
			head = Sprite(name + "Head", go.transform, 0, 0.6f);
			body = Sprite(name + "Body", go.transform, 0, 0);
			head.gameObject.AddComponent<Animator>();
			body.gameObject.AddComponent<Animator>();
			// Copink passes 0 and gets no part triggers; its caller puts one trigger on the whole
			// player instead.
			if (headLayer == 0) return go;
			// For example, pocong passes 11, so its head, body and leg triggers are on layers 11,
			// 12 and 13; pocink passes 15, giving 15, 16 and 17.
			Box(head.gameObject, headLayer, true, 0.3f);
			Box(body.gameObject, headLayer + 1, true, 0.3f);
			// The leg is an empty object 0.4 below the player's origin and exists only for its
			// trigger.
			Box(Obj(name + "Leg", go.transform, 0, -0.4f), headLayer + 2, true, 0.3f);
			return go;
		}

		static PocongScript Pocong()
		{
			SpriteRenderer head, body;
			// Pocong is the one player that starts active, at x -2.5 and z 19.
			GameObject go = Player("pocong", -2.5f, 19, true, 11, out head, out body);
			PocongScript p = go.AddComponent<PocongScript>();
			p.head = head;
			p.body = body;
			p.animHead = p.head.GetComponent<Animator>();
			p.animBody = p.body.GetComponent<Animator>();
			// The hand and the leg trail start inactive.
			p.hand = Obj("pocongHand", go.transform, 0.3f, 0, 0, false);
			p.legTrail = Obj("legTrail", go.transform, 0, -0.4f, 0, false).AddComponent<TrailRenderer>();
			p.kungfuAudio = Clips("kungfuAudio", 2);
			p.shadow = Sprite("pocongShadow", null, -2.5f, -0.3f, 19).transform;
			p.pocongParticle = Obj("pocongParticle", go.transform, 0, -0.5f).AddComponent<ParticleSystem>();
			// Each of the six skins has a head set of four sprites and a body set of seven.
			p.headSprite = Sprites("pocongHead", 4);
			p.bodySprite = Sprites("pocongBody", 7);
			p.sandyHeadSprite = Sprites("sandyHead", 4);
			p.sandyBodySprite = Sprites("sandyBody", 7);
			p.snowyHeadSprite = Sprites("snowyHead", 4);
			p.snowyBodySprite = Sprites("snowyBody", 7);
			p.copinkHeadSprite = Sprites("copinkHead", 4);
			p.copinkBodySprite = Sprites("copinkBody", 7);
			p.pocinkHeadSprite = Sprites("pocinkHead", 4);
			p.pocinkBodySprite = Sprites("pocinkBody", 7);
			p.scrowyHeadSprite = Sprites("scrowyHead", 4);
			p.scrowyBodySprite = Sprites("scrowyBody", 7);
			p.smoke = Sprite("smoke", go.transform, 0, 0.3f, -0.5f);
			// The smoke renderer is made with a sprite and then cleared, so it shows nothing until
			// a smoke frame is set; its sound starts at volume 0.
			p.smoke.sprite = null;
			Audio(p.smoke.gameObject, new AudioClip("smokeAudio", 1)).volume = 0;
			p.smokeSprite = Sprites("smoke", 10);
			return p;
		}

		static CopinkScript Copink()
		{
			SpriteRenderer head, body;
			// Copink's whole object is one trigger on layer 14, between pocong's 11 to 13 and
			// pocink's 15 to 17.
			GameObject go = Box(Player("copink", -2.75f, 19.5f, false, 0, out head, out body), 14, true, 0.3f);
			CopinkScript c = go.AddComponent<CopinkScript>();
			c.head = head;
			c.body = body;
			c.animBody = c.body.GetComponent<Animator>();
			c.headSprite = Sprites("copinkHead", 4);
			c.bodySprite = Sprites("copinkBody", 5);
			// The swap sets have the same counts as copink's own: four heads and five bodies.
			c.coponkHeadSprite = Sprites("swapHead", 4);
			c.coponkBodySprite = Sprites("swapBody", 5);
			c.shadow = Sprite("copinkShadow", null, -2.75f, -0.3f, 19.5f, false).transform;
			c.pocongParticle = Obj("copinkParticle", go.transform, 0, -0.5f).AddComponent<ParticleSystem>();
			// Copink and pocink each own an active, empty panorama object at z 24.
			c.panorama = Obj("copinkPanorama", null, 0, 0, 24);
			return c;
		}

		static PocinkScript Pocink()
		{
			SpriteRenderer head, body;
			GameObject go = Player("pocink", 2.5f, 19, false, 15, out head, out body);
			PocinkScript p = go.AddComponent<PocinkScript>();
			p.head = head;
			p.body = body;
			p.animHead = p.head.GetComponent<Animator>();
			p.animBody = p.body.GetComponent<Animator>();
			// Unlike pocong's hand, pocink's hand starts active and gets its own Animator.
			p.hand = Obj("pocinkHand", go.transform, -0.3f, 0);
			p.animHand = p.hand.AddComponent<Animator>();
			p.headSprite = Sprites("pocinkHead", 3);
			p.bodySprite = Sprites("pocinkBody", 6);
			// Pocink's swap sets use the same swapHead and swapBody names as copink's, but with
			// three heads and six bodies.
			p.coponkHeadSprite = Sprites("swapHead", 3);
			p.coponkBodySprite = Sprites("swapBody", 6);
			p.shadow = Sprite("pocinkShadow", null, 2.5f, -0.3f, 19, false).transform;
			p.pocongParticle = Obj("pocinkParticle", go.transform, 0, -0.5f).AddComponent<ParticleSystem>();
			p.sweatParticle = Obj("sweatParticle", go.transform, 0, 0.8f).AddComponent<ParticleSystem>();
			// The lanterns start inactive, as a top-level object at pocink's x.
			p.gantunganImlek = Obj("pocinkLanterns", null, 2.5f, 5, 24, false);
			p.panorama = Obj("pocinkPanorama", null, 0, 0, 24);
			p.jumpAudioClip = new AudioClip("pocinkJump", 1);
			return p;
		}

		/// <summary>GameScene's intro: logo, "Presents", the characters; the curtain is its child.</summary>
		static TitleAnimScript Title(GameManagerScript gm, BuyCurrencyScript shop, Renderer tirai)
		{
			// The intro starts inactive, at z -9.5.
			GameObject go = Obj("title", null, 0, 0, -9.5f, false);
			Audio(go, new AudioClip("titleMusic", 20));
			TitleAnimScript ta = go.AddComponent<TitleAnimScript>();
			ta.gmScript = gm;
			ta.bcScript = shop;
			// Setting the parent directly makes the curtain a child of the inactive intro object,
			// so the curtain is inactive in the hierarchy until the intro is activated.
			tirai.transform.parent = go.transform;
			ta.tirai = tirai;
			ta.telrono = Sprite("logo", go.transform, 0, 0, -1);
			ta.textPresent = Text("presents", go.transform, 0, -0.9f);
			ta.co = Sprite("co", go.transform, -5, 0, -1);
			ta.head = Sprite("introHead", go.transform, 0, -8, -1);
			ta.pong = Sprite("pong", go.transform, 0, -3, -1);
			ta.sperm = Sprite("sperm", go.transform, -5.5f, -3, -3.5f);
			ta.wink = new Sprite("wink");
			// Two store badges, both inactive, at x -2 and 2.
			ta.mobomarket = Sprite("storeBadge1", go.transform, -2, -4, -1, false);
			ta.baidu = Sprite("storeBadge2", go.transform, 2, -4, -1, false);
			return ta;
		}

		/// <summary>The graveyard: moon, house, cat, cross, and the pieces of each theme.</summary>
		static void Panorama(bool second, Dictionary<string, object> parts)
		{
			GameObject go = Obj("panorama", null, 0, 0, 25);
			Audio(go);
			// The panorama script gets its own dictionary, p; entries the manager also needs
			// (moon, moonSprite, panoramaScript) go into parts as well.
			var p = new Dictionary<string, object>();
			p["gmScript"] = parts["gmScript"];
			p["topParticle"] = Obj("topParticle", go.transform, 0, 8).AddComponent<ParticleSystem>();
			p["sky"] = Sprite("sky", go.transform, 0, 4, 5);
			// The moon hangs 10 units above an empty pivot at local y -4, so moving the pivot
			// carries the moon with it.
			Transform gravity = Obj("moonGravity", go.transform, 0, -4).transform;
			SpriteRenderer moon = Sprite("moon", gravity, 0, 10);
			p["moonGravity"] = gravity;
			p["moon"] = parts["moon"] = moon;
			parts["moonSprite"] = Sprites("moon", 2);
			p["moonLight"] = Sprite("moonLight", moon.transform, 0, 0, 0.1f);
			// These are two separate eight-colour ramps, from white to (0.3, 1, 0.65, 1), one for
			// the moon and one for its light.
			p["moonColor"] = Colors(8);
			p["moonlightColor"] = Colors(8);
			Transform house = Obj("house", go.transform, -3, 2).transform;
			Audio(house.gameObject);
			p["houseBased"] = house;
			p["houseLight"] = Sprite("houseLight", house, 0, 0.5f);
			p["doorLight"] = Sprite("doorLight", house, 0, -0.3f);
			p["door"] = Sprite("door", house, 0, -0.3f, -0.1f);
			p["doorSprite"] = Sprites("door", 4);
			p["houseAudio"] = Clips("houseAudio", 4);
			SpriteRenderer cat = Sprite("cat", go.transform, 2.5f, 0.8f, -1);
			Audio(cat.gameObject, new AudioClip("catAudio", 1));
			p["cat"] = cat;
			p["catSprite"] = Sprites("cat", 3);
			p["catEyes"] = Sprite("catEyes", cat.transform, 0, 0.2f, -0.1f);
			p["catEyesSprite"] = Sprites("catEyes", 3);
			p["vase"] = Sprite("vase", go.transform, 2, -0.5f, -1).gameObject;
			p["crossBased"] = Sprite("cross", go.transform, -1.5f, 1.5f, -1).gameObject;
			// The best and today's-best texts made in PlayScene are shared with the panorama, so
			// parts["texts"] must be filled before this call.
			TextMesh[] texts = (TextMesh[])parts["texts"];
			p["bestScoreText"] = texts[1];
			p["todayScoreText"] = texts[2];
			p["loveParent"] = Obj("loveParent", go.transform, 0, 0, -2, false);
			// The love and lampion templates are built and passed to MakePrefab, and their parents
			// start inactive.
			p["lovePrefab"] = Love();
			p["lampionParent"] = Obj("lampionParent", go.transform, 0, 0, -2, false);
			p["lampionPrefab"] = Lampion();
			p["gantunganImlek"] = Obj("gantunganImlek", go.transform, 0, 5, -2, false);
			// The Halloween group starts inactive, while the Christmas group below starts active.
			GameObject halloween = Obj("panoramaHalloween", go.transform, 0, 0, -1, false);
			WitchScript witch = Sprite("witch", halloween.transform, -6.75f, -3.5f).gameObject.AddComponent<WitchScript>();
			Audio(witch.gameObject, new AudioClip("witchAudio", 1));
			witch.silloutte = silloutteType.WITCH;
			for (int i = 0; i < 2; i++)
			{
				PumpkinScript pumpkin = Sprite("pumpkin" + i, halloween.transform, -2 + i * 4, -1).gameObject.AddComponent<PumpkinScript>();
				pumpkin.pumpkinRenderer = pumpkin.GetComponent<SpriteRenderer>();
				// Only the first pumpkin's glow starts active.
				pumpkin.glowRenderer = Sprite("pumpkinGlow" + i, pumpkin.transform, 0, 0, -0.1f, i == 0);
			}
			p["panoramaHalloween"] = halloween;
			GameObject christmas = Obj("panoramaChristmas", go.transform, 0, 0, -1);
			XmasTreeScript xmas = Sprite("xmasTree", christmas.transform, 3, 0).gameObject.AddComponent<XmasTreeScript>();
			xmas.xmasTreeRenderer = xmas.GetComponent<SpriteRenderer>();
			xmas.xmasBulbRenderer = Sprite("xmasBulb", xmas.transform, 0, 0.5f, -0.1f);
			xmas.xmasLedRenderer = Sprite("xmasLed", xmas.transform, 0, 0, -0.1f);
			xmas.ledRenderer = Sprite("led", christmas.transform, 0, 6);
			xmas.ledColor = new[] { Color.red, Color.green, Color.white };
			// Santa reuses the witch script with silloutteType.SANTA. Its bells play from a child
			// AudioSource given to the script, while the object's own AudioSource holds
			// santaAudio.
			WitchScript santa = Sprite("santa", christmas.transform, -13.5f, -7).gameObject.AddComponent<WitchScript>();
			santa.silloutte = silloutteType.SANTA;
			Audio(santa.gameObject, new AudioClip("santaAudio", 1));
			santa.audioSource = Audio(Obj("santaBells", santa.transform, 0, 0), new AudioClip("bellsAudio", 1));
			SpriteRenderer[] decorations = new SpriteRenderer[7];
			// Seven decoration renderers sit at x -3 to 3 and y 7, with six sprites to choose
			// from.
			for (int i = 0; i < 7; i++) decorations[i] = Sprite("christmas" + i, christmas.transform, -3 + i, 7);
			p["christmasSpriteRenderer"] = decorations;
			p["christmasSprite"] = Sprites("christmas", 6);
			p["panoramaChristmas"] = christmas;
			p["hill"] = new[] { Sprite("hill0", go.transform, -3, -2), Sprite("hill1", go.transform, 0, -2), Sprite("hill2", go.transform, 3, -2) };
			p["hillSprite"] = new Sprite("hillHalloween");
			// The flag picks the script type, and Wire fills it from p only.
			Component script = second ? (Component)Wire(go.AddComponent<Panorama2Script>(), p) : Wire(go.AddComponent<PanoramaScript>(), p);
			parts["panoramaScript"] = script;
		}

		static GameObject Love()
		{
			// The love object is created inactive at z 30.5 with a glow child, then passed to
			// MakePrefab.
			GameObject go = Sprite("love", null, 0, 0, 30.5f, false).gameObject;
			LoveScript love = go.AddComponent<LoveScript>();
			love.loveRenderer = go.GetComponent<SpriteRenderer>();
			love.glowRenderer = Sprite("loveGlow", go.transform, 0, 0, 0.1f);
			Engine.MakePrefab(go);
			return go;
		}

		static GameObject Lampion()
		{
			GameObject go = Sprite("lampion", null, 0, 0, 0, false).gameObject;
			LampionScript lampion = go.AddComponent<LampionScript>();
			lampion.lampionRenderer = go.GetComponent<SpriteRenderer>();
			lampion.glowRenderer = Sprite("lampionGlow", go.transform, 0, 0, 0.1f);
			// The lampion has two sprites, lampion0 and lampion1.
			lampion.lampionSprite = Sprites("lampion", 2);
			Engine.MakePrefab(go);
			return go;
		}
	}
}
