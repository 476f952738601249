// The scenes the scripts load, built as a Unity scene file would hold them: the game's own
// components with the serialized fields each script reads, placeholder sprites with sizes, and a
// Collider2D on everything that is touched or overlapped. No game logic lives here.
using System.Collections.Generic;
using Soomla.Store.Alc;
using UnityEngine;

/// <summary>
/// Builds each registered scene's objects when the host loads it. The prefabs that every scene
/// shares are made once, in prefabs().
/// </summary>
public static class Scenes {
	static Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
	static AudioClip ting, glob;
	static Sprite[] digits;
	static GameObject number, tile, circleTile, lineTile, node, line, flash, sign, arcSign;
	static GameObject[] circles, titles;

	public static void Register() {
		prefabs();
		Host.Register("Splash", splash);
		Host.Register("Menu", menu);
		Host.Register("PackSelection", packSelection);
		Host.Register("Selection", selection);
		Host.Register("MainTest", mainTest);
		Host.Register("ArcadeSelect", arcadeSelect);
		Host.Register("ArcadePlay", arcadePlay);
		Host.Register("Options", options);
		Host.Register("About", about);
		Host.Register("Tutorial", tutorial);
		Host.Register("Exit", () => Host.Add<Exit>(obj("Exit", 0, 0)));
	}

	/// <summary>
	/// Sprites are cached by name. The first call fixes the size, and a later call with the same
	/// name gets that sprite whatever size it passes.
	/// </summary>
	static Sprite pic(string name, float w = 1, float h = 1) {
		Sprite s;
		if (!sprites.TryGetValue(name, out s)) {
			s = sprites[name] = Host.MakeSprite(name, w, h);
		}
		return s;
	}

	/// <summary>
	/// Names run "name 1" to "name n", all 0.8 by 0.8. Because of the cache, pics("sigil", 4) and
	/// pics("sigil", 7) share their first four sprites.
	/// </summary>
	static Sprite[] pics(string name, int n) {
		Sprite[] s = new Sprite[n];
		for (int i = 0; i < n; i++) {
			s[i] = pic(name + " " + (i + 1), 0.8f, 0.8f);
		}
		return s;
	}

	static GameObject obj(string name, float x, float y, GameObject parent = null, float z = 0) {
		return Host.Make(name, new Vector3(x, y, z), parent);
	}

	/// <summary>A sprite, and a collider of radius r where r > 0.</summary>
	static GameObject look(GameObject go, Sprite s, float r = 0) {
		Host.Add<SpriteRenderer>(go, "sprite", s);
		if (r > 0) {
			Host.Add<Collider2D>(go, "radius", r);
		}
		return go;
	}

	static GameObject prefab(string name, Sprite s, float r = 0) {
		return look(Host.MakePrefab(name), s, r);
	}

	static void prefabs() {
		// ting is set only here, so a second Register reuses the prefabs instead of building them
		// again.
		if (ting != null) {
			return;
		}
		ting = Host.MakeClip("ting");
		glob = Host.MakeClip("glob");
		// Index i holds the sprite for digit i, and index 10 holds the combo sign, so the array
		// has 11 entries.
		digits = new Sprite[11];
		for (int i = 0; i < 10; i++) {
			digits[i] = pic("digit " + i, 0.4f, 0.6f);
		}
		digits[10] = pic("combo x", 0.4f, 0.6f);
		number = prefab("Digit", null);
		circleTile = prefab("Tile circle", pic("circle", 2.56f, 2.56f));
		lineTile = prefab("Tile line", pic("line", 4.5f, 0.16f));
		// Of these tile prefabs only the tile itself gets a collider (radius 2.4), so it alone can
		// be touched.
		tile = prefab("Tile", pic("tile", 5.12f, 5.12f), 2.4f);
		Host.Add<AudioSource>(tile);
		Host.Add<LevelTileSelect>(tile, "ting", ting, "selPic", pic("tile selected", 5.12f, 5.12f), "savedPic", pic("tile saved", 5.12f, 5.12f));
		Host.Add<GenTilePic>(tile, "circPrefab", circleTile, "linePrefab", lineTile, "numbers", digits, "numberPrefab", number);
		// There is one title per pack, so the count follows LevelData.packar.
		titles = new GameObject[LevelData.packar.Length];
		for (int i = 0; i < titles.Length; i++) {
			titles[i] = prefab("Title pack " + (i + 1), pic("title pack " + (i + 1), 6, 1));
		}

		// circles[i] has a sprite of size sizes[i]: 1.28, 2.56 and 5.12.
		float[] sizes = { 1.28f, 2.56f, 5.12f };
		circles = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			circles[i] = prefab("Circle", pic("circle " + sizes[i], sizes[i], sizes[i]));
			Host.Add<LineInst>(circles[i]);
			Host.Add<CircleSpin>(circles[i]);
			Host.Add<ParticleSystem>(circles[i]);
		}
		// LineMagic has no sprite of its own; its three pictures go to the script through "pics".
		GameObject magic = prefab("LineMagic", null);
		Host.Add<LineMagic>(magic, "pics", pics("magic", 3));
		line = prefab("Line", pic("line", 4.5f, 0.16f));
		Host.Add<LineInst>(line);
		Host.Add<ParticleSystem>(line);
		Host.Add<SpawnLineSigils>(line, "magPrefab", magic);
		node = prefab("Node", pic("node", 0.5f, 0.5f), 0.15f);
		Host.Add<NodeInst>(node);
		Host.Add<ParticleSystem>(node);
		flash = Host.MakePrefab("Flash");
		Host.Add<ParticleSystem>(flash);
		Host.Add<ParticleControl>(flash);
		GameObject signPic = prefab("SignPic", null, 0.3f);
		Host.Add<SignPic>(signPic);
		Host.Add<Animator>(signPic);
		GameObject pulse = prefab("Pulse", pic("pulse", 1, 1));
		Host.Add<PulseControl>(pulse);
		sign = prefab("Sign", pic("sign", 0.8f, 0.8f), 0.3f);
		Host.Add<AudioSource>(sign);
		Host.Add<SignInst>(sign, "sigpicPrefab", signPic, "pulsePrefab", pulse, "ting", ting, "glob", glob, "sigSprite", pics("sigil", 4));
		// This is a second prefab with the same "Sign" name. It has ArcSignInst and seven sigils,
		// where sign has four.
		arcSign = prefab("Sign", pic("sign", 0.8f, 0.8f), 0.3f);
		Host.Add<AudioSource>(arcSign);
		Host.Add<ArcSignInst>(arcSign, "sigpicPrefab", signPic, "pulsePrefab", pulse, "ting", ting, "glob", glob, "sigSprite", pics("sigil", 7));
	}

	static GameObject camera(float size = 5) {
		// The camera sits at z -10. camera(8) in ArcadeSelect gives a half-height of 8 against the
		// default 5.
		GameObject cam = obj("Main Camera", 0, 0, null, -10);
		Host.Add<Camera>(cam, "orthographicSize", size);
		return cam;
	}

	/// <summary>The black sprite over the screen that fades to the next scene.</summary>
	static GameObject fade(GameObject cam, int startcond = -1) {
		// The fade is a child of the camera at z 8, so it follows the camera, and it is 40 by 40
		// units. A startcond below 0 names it "Fade"; any other value names it "Fade in".
		GameObject f = look(obj(startcond < 0 ? "Fade" : "Fade in", 0, 0, cam, 8), pic("black", 40, 40));
		Host.Add<Fadeout>(f, "startcond", startcond);
		return f;
	}

	/// <summary>The back button (Back or BackArc), kept at the screen's edge by BackCamLock.</summary>
	static GameObject back<T>(GameObject cam, GameObject f, string prevMenu, params object[] fields) where T : Component {
		// The button is pinned to the camera at y -4.75 with a touch radius of 2. The given fields
		// follow the common ones, so T receives both.
		GameObject b = look(obj("Back", 0, -4.75f, cam, 6), pic("back", 4, 2), 2);
		Host.Add<AudioSource>(b);
		Host.Add<BackCamLock>(b, "camobj", cam);
		List<object> all = new List<object> { "fade", f, "prevMenu", prevMenu, "glow", pic("back glow", 4, 2), "ting", ting };
		all.AddRange(fields);
		Host.Add<T>(b, all.ToArray());
		return b;
	}

	/// <summary>The left and right arrows (Arrow or ArrowTut) at the bottom of the screen.</summary>
	static void arrows<T>(GameObject cam, params object[] fields) where T : Component {
		// d is -1, then 1: the left arrow goes at x -2 and the right at x 2, both at y -4 under
		// the camera.
		for (int d = -1; d <= 1; d += 2) {
			GameObject a = look(obj(d < 0 ? "Arrow left" : "Arrow right", 2 * d, -4, cam, 6), pic("arrow", 0.8f, 0.8f), 0.5f);
			List<object> all = new List<object> { "direction", d, "cameraobj", cam, "nonglow", pic("arrow", 0.8f, 0.8f), "glow", pic("arrow glow", 0.8f, 0.8f) };
			all.AddRange(fields);
			Host.Add<T>(a, all.ToArray());
		}
	}

	static void backgrounds(GameObject cam, List<GameObject> list) {
		for (int i = 0; i < 2; i++) {
			// Two layers at z 2, with factors 0.5 and 0.7.
			GameObject b = obj("Background " + (i + 1), 0, 0, null, 2);
			Host.Add<ParticleSystem>(b);
			Host.Add<BackroundParalax>(b, "cam", cam, "factor", 0.5f + 0.2f * i);
			list.Add(b);
		}
	}

	static void splash() {
		GameObject cam = camera();
		// Splash has two fades: a "Fade in" with startcond 1, and a plain "Fade" that SplashSkip
		// is given.
		fade(cam, 1);
		GameObject f = fade(cam);
		// The collider radius is 20, well past the 8 by 8 sprite.
		GameObject logo = look(obj("Logo", 0, 0), pic("logo", 8, 8), 20);
		Host.Add<LogoFit>(logo);
		Host.Add<SplashSkip>(logo, "fade", f);
		Host.Add<ToggleScreen>(obj("ToggleScreen", 0, 0));
	}

	static void menu() {
		GameObject cam = camera();
		GameObject f = fade(cam);
		Host.Add<StoreCont>(obj("StoreCont", 0, 0));
		GameObject music = obj("Music", 0, 0);
		Host.Add<AudioSource>(music);
		Host.Add<Music>(music);
		Host.Add<LoadFile>(obj("LoadFile", 0, 0));
		Host.Add<OrientCont>(obj("OrientCont", 0, 0));
		Host.Add<CurserGlow>(look(obj("CurserGlow", 0, 0), pic("glow", 1, 1)), "camobj", cam);
		Host.Add<GotoSplash>(obj("GotoSplash", 0, 0));
		// Each "level" value is one of the registered scene names; "Exit" is registered as a scene
		// of its own. ymult is 0.6 - 0.25 * i, which gives 0.6, 0.35, 0.1, -0.15, -0.4 and -0.65
		// down the list.
		string[] scenes = { "PackSelection", "ArcadeSelect", "Options", "About", "Tutorial", "Exit" };
		for (int i = 0; i < scenes.Length; i++) {
			GameObject b = look(obj("Button " + scenes[i], 0, 0), pic("text " + scenes[i], 4, 0.8f), 0.6f);
			GameObject c = look(obj("Circle " + scenes[i], -2.4f, 0, b), pic("spin circle", 1, 1));
			Host.Add<CircleSpin>(c);
			Host.Add<Animator>(c);
			Host.Add<AudioSource>(b);
			Host.Add<TextClick>(b, "level", scenes[i], "cameraobj", cam, "fade", f, "circ", c, "ting", ting, "ymult", 0.6f - 0.25f * i);
		}
	}

	static void packSelection() {
		GameObject cam = camera();
		GameObject f = fade(cam);
		GameObject first = null, last = null;
		for (int i = 0; i < LevelData.packar.Length; i++) {
			// Packs run down from y 3 in steps of 5 (3, -2, -7, ...). The first and last are
			// handed to CamPackSelection.
			last = look(obj("Pack " + (i + 1), 0, 3 - 5 * i), pic("pack " + (i + 1), 8, 2.5f), 1.25f);
			first = first ?? last;
			GameObject border = look(obj("Border " + (i + 1), 0, 0, last), pic("border", 8.4f, 2.9f));
			Host.Add<AudioSource>(last);
			Host.Add<PackSelect>(last, "ting", ting, "fade", f, "border", border, "glow", pic("pack glow", 8, 2.5f), "glowbord", pic("border glow", 8.4f, 2.9f), "packNo", i + 1);
		}
		GameObject grad = look(obj("Gradient", 0, 0, cam, 3), pic("gradient", 12, 12));
		GameObject backdrop = look(obj("Backdrop", 0, 0, cam, 2), pic("backdrop", 12, 12));
		Host.Add<CamPackSelection>(cam, "firstTile", first, "lastTile", last, "grad", grad, "back", backdrop, "moveForce", 2f);
		back<Back>(cam, f, "Menu");
	}

	static void selection() {
		GameObject spawner = obj("LevelTileSpawner", 0, 0);
		GameObject cam = camera();
		GameObject f = fade(cam);
		Host.Add<LevelTileSpawner>(spawner, "cameraobj", cam, "fade", f, "llprefab", tile);
		Host.Add<CamPanLevelSelect>(cam, "spawnerobj", spawner);
		arrows<Arrow>(cam, "spawnerobj", spawner);
		Host.Add<SelectionTitle>(obj("SelectionTitle", 0, 4.3f), "pics", titles, "cam", cam);
		back<Back>(cam, f, "PackSelection", "tile", spawner, "cam", cam);
	}

	static void mainTest() {
		GameObject drawer = obj("Drawer", 0, 0);
		GameObject cam = camera();
		GameObject f = fade(cam);
		List<GameObject> bgs = new List<GameObject>();
		backgrounds(cam, bgs);
		Host.Add<Drawer>(drawer, "circPrefab", circles, "linePrefab", line, "nodePrefab", node, "signPrefab", sign, "flashPrefab", flash, "cam", cam, "background", bgs.ToArray(), "fade", f);
		Host.Add<NumberGen>(obj("NumberGen", 0, 0), "numberPrefab", number, "cam", cam, "numbers", digits);
		Host.Add<CamMove>(cam, "backobj", back<Back>(cam, f, "Selection", "draw", drawer, "cam", cam));
	}

	static void arcadeSelect() {
		GameObject cam = camera(8);
		GameObject f = fade(cam);
		Host.Add<LoadArc>(obj("LoadArc", 0, 0));
		// Arcade packs are numbered from 101 and run down from y 2 in steps of 4. Their count
		// comes from ArcadeData.packar[0].
		for (int i = 0; i < ArcadeData.packar[0].getlength(); i++) {
			GameObject p = look(obj("Arcade " + (101 + i), 0, 2 - 4 * i), pic("arcade pack", 8, 2.5f), 1.25f);
			GameObject border = look(obj("Border " + (101 + i), 0, 0, p), pic("border", 8.4f, 2.9f));
			Host.Add<AudioSource>(p);
			Host.Add<PackSelectArcade>(p, "numbers", digits, "ting", ting, "fade", f, "glow", pic("pack glow", 8, 2.5f), "savedPic", pic("border saved", 8.4f, 2.9f),
				"border", border, "glowbord", pic("border glow", 8.4f, 2.9f), "numberPrefab", number, "packNo", 101 + i);
		}
		back<Back>(cam, f, "Menu");
	}

	static void arcadePlay() {
		GameObject drawer = obj("DrawerArc", 0, 0);
		GameObject cam = camera();
		GameObject f = fade(cam);
		// The tray sits under the camera at z 9. Its three slots, at x -1.5, 0 and 1.5, have no
		// sprite and no collider.
		GameObject tray = look(obj("Tray", 0, -3.5f, cam, 9), pic("tray", 5, 1.2f), 0.8f);
		GameObject[] slots = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			slots[i] = look(obj("Tray slot " + (i + 1), 1.5f * i - 1.5f, 0, tray), null);
		}
		Host.Add<ArcadeSigilSpawner>(tray, "signPrefab", arcSign, "drawer", drawer, "pics", pics("sigil", 7), "sigloc", slots);
		List<GameObject> bgs = new List<GameObject>();
		backgrounds(cam, bgs);
		Host.Add<NumberGenArc>(obj("Score", 0, 0), "numberPrefab", number, "cam", cam, "drawer", drawer, "numbers", digits);
		// The high-score object is passed as "num" to DrawerArc and as "Num" to BackArc.
		GameObject high = obj("High score", 0, 0);
		Host.Add<NumberGenArcHigh>(high, "numberPrefab", number, "cam", cam, "drawer", drawer, "numbers", digits);
		Host.Add<NumberGenComb>(obj("Combo", 0, 0), "numberPrefab", number, "cam", cam, "drawer", drawer, "numbers", digits);
		Host.Add<NumberGenCombMet>(look(obj("Combo meter", 0, 0), pic("meter", 0.01f, 0.3f)), "cam", cam, "drawer", drawer);
		Host.Add<DrawerArc>(drawer, "circPrefab", circles, "linePrefab", line, "nodePrefab", node, "signPrefab", arcSign, "flashPrefab", flash, "cam", cam,
			"background", bgs.ToArray(), "fade", f, "spawner", tray, "num", high);
		Host.Add<CamMove>(cam, "backobj", back<BackArc>(cam, f, "ArcadeSelect", "Num", high, "draw", drawer));
	}

	static void options() {
		GameObject cam = camera();
		GameObject f = fade(cam);
		string[] names = { "Sound", "Music" };
		for (int i = 0; i < 2; i++) {
			// Sound sits at y 3.5 and Music at y 0.8; each knob starts at the centre of its bar.
			GameObject bar = look(obj(names[i] + " bar", 0, 3.5f - 2.7f * i), pic("bar", 4, 0.4f), 2);
			GameObject knob = look(obj(names[i] + " knob", 0, 3.5f - 2.7f * i), pic("knob", 0.8f, 0.8f), 0.4f);
			Host.Add<AudioSource>(knob);
			if (i == 0) {
				Host.Add<SoundSign>(knob, "glob", glob, "Line", bar);
			} else {
				Host.Add<MusicSign>(knob, "glob", glob, "Line", bar);
			}
			Host.Add<SoundBar>(bar, "sign", knob);
		}
		Host.Add<OptionsGlow>(look(obj("Glow option", -1.5f, -1.4f), pic("glow option", 1, 1), 0.6f));
		Host.Add<OptionsBackgr>(look(obj("Background option", 1.5f, -1.4f), pic("background option", 1, 1), 0.6f));
		GameObject portrait = look(obj("Portrait lock", -1.5f, -2.6f), pic("portrait lock", 1, 1), 0.5f);
		GameObject landscape = look(obj("Landscape lock", 1.5f, -2.6f), pic("landscape lock", 1, 1), 0.5f);
		// The two locks point at each other; "port" is true only for portrait.
		Host.Add<OptionsLock>(portrait, "other", landscape, "port", true);
		Host.Add<OptionsLock>(landscape, "other", portrait, "port", false);
		GameObject reset = look(obj("Reset sigil", -2, -3.7f), pic("reset sigil", 0.8f, 0.8f), 0.4f);
		Host.Add<AudioSource>(reset);
		Host.Add<ResetSigil>(reset, "ting", ting, "glob", glob);
		back<Back>(cam, f, "Menu");
	}

	static void about() {
		GameObject cam = camera();
		GameObject f = fade(cam);
		Host.Add<AboutCamMove>(cam);
		look(obj("About text", 0, 0), pic("about text", 9, 8));
		Host.Add<OpenSite>(look(obj("Site link", 0, -2.5f), pic("site link", 5, 0.8f), 0.5f));
		Host.Add<SendEmail>(look(obj("Mail link", 0, -3.7f), pic("mail link", 5, 0.8f), 0.5f));
		back<Back>(cam, f, "Menu");
	}

	static void tutorial() {
		GameObject cam = camera();
		GameObject f = fade(cam);
		Host.Add<CamPanTut>(cam);
		GameObject[] pages = new GameObject[9];
		for (int i = 0; i < 9; i++) {
			pages[i] = look(obj("Page " + (i + 1), 0, 0), pic("tutorial " + (i + 1), 5, 7));
		}
		Host.Add<tutspawn>(obj("tutspawn", 0, 0), "tuts", pages);
		// The menu button is a child of the last page, not of the camera.
		GameObject menu = look(obj("Button Menu", 0, -2, pages[8]), pic("text Menu", 3, 0.8f), 0.5f);
		Host.Add<AudioSource>(menu);
		Host.Add<ButtonScript>(menu, "ting", ting, "fade", f, "glow", pic("text Menu glow", 3, 0.8f));
		arrows<ArrowTut>(cam);
		Host.Add<OrientContTut>(obj("OrientContTut", 0, 0));
		back<Back>(cam, f, "Menu");
	}
}
