using System.Linq;
using Soomla.Store.Alc;
using UnityEngine;
using Xunit;

/// <summary>One test a job, each from the example's scenes, driven by fingers, keys and frames.</summary>
public class JobTests {
	/// <summary>
	/// Color32 converts by dividing each byte by 255, so 67 becomes about 0.263. Color's ==
	/// tolerance then lets this match a line or node colour built the same way.
	/// </summary>
	static readonly Color pink = new Color32(255, 67, 197, 255);

	[Fact]
	public void SplashMovesOnAfterFiveSecondsOrAtOnceOnTapOrEscape() {
		Game g = new Game("Splash");
		// Wait(4.5f) runs ceil(4.5 * 30) = 135 frames, and the scene is still Splash. The next
		// Wait(2) brings the total to 195 frames, about 6.5 s, which is past the five seconds.
		g.Wait(4.5f);
		Assert.Equal("Splash", Host.Scene);
		g.Wait(2);
		Assert.Equal("Menu", Host.Scene);
		g = new Game("Splash");
		g.Escape();
		Assert.Equal("Menu", Host.Scene);
		g = new Game("Splash");
		// The wait before the tap lets the scene's first fade finish, so the tap on Logo is the
		// only thing that moves on.
		g.Wait(1.2f);
		g.Tap("Logo");
		Assert.Equal("Menu", Host.Scene);
	}

	[Fact]
	public void MenuButtonsFadeToTheirScenesAndBackReturns() {
		Game g = new Game("Menu");
		g.Tap("Button Options");
		Assert.Equal("Menu", Host.Scene);
		g.Wait(1.2f);
		Assert.Equal("Options", Host.Scene);
		g.Escape();
		g.Wait(1.2f);
		Assert.Equal("Menu", Host.Scene);
		g.TapThrough("Button About");
		Assert.Equal("About", Host.Scene);
		g.TapThrough("Back");
		Assert.Equal("Menu", Host.Scene);
		// The Menu loads counted so far are the baseline. Turning the held screen to landscape is
		// expected to add exactly one reload within a frame.
		int loads = g.Said.Count(s => s == "scene loaded: Menu");
		Host.SetScreen(1920, 1080);
		g.Frames(1);
		Assert.Equal(loads + 1, g.Said.Count(s => s == "scene loaded: Menu"));
	}

	[Fact]
	public void CompletedPacksGlowAndATapOpensThePack() {
		Game g = new Game("Menu");
		// Marking all six levels of pack 1 done is expected to give Pack 1 the glow sprite, while
		// Pack 2 keeps its own.
		for (int i = 0; i < 6; i++) {
			SaveLoad.savedGame.setDone(1, i, true);
		}
		g.Go("PackSelection");
		Assert.Equal("pack glow", g.Get<SpriteRenderer>("Pack 1").sprite.name);
		Assert.Equal("pack 2", g.Get<SpriteRenderer>("Pack 2").sprite.name);
		Transform cam = g.Find("Main Camera").transform;
		float top = cam.position.y;
		// The finger moves down the screen over three frames, 900 to 1300, and the camera is
		// expected to scroll more than 0.5 world units down.
		g.Touch(new Vector2(540, 900));
		g.Touch(new Vector2(540, 1100));
		g.Touch(new Vector2(540, 1300));
		g.Release();
		Assert.True(cam.position.y < top - 0.5f);
		// Waiting lets the scroll settle before Pack 2 is tapped at its screen point.
		g.Wait(1);
		g.TapThrough("Pack 2");
		Assert.Equal("Selection", Host.Scene);
		Assert.Equal(2, StoreCont.packSelected);
	}

	[Fact]
	public void LevelTilesShowProgressTurnPagesAndOpenTheLevel() {
		Game g = new Game("Menu");
		StoreCont.packSelected = 1;
		SaveLoad.savedGame.setDone(1, 0, true);
		// Saving sigil state for level 2 of pack 1 is what makes tiles[2] show the saved sprite.
		SaveLoad.savedSigns.setState(1, 2, new float[2], new float[2]);
		// The zoom is set before Go, so Selection reads 0.5 when it builds.
		PlayerPrefs.SetFloat("tileZoom", 0.5f);
		g.Go("Selection");
		SpriteRenderer[] tiles = g.All("Tile(Clone)").Select(t => t.GetComponent<SpriteRenderer>()).ToArray();
		Assert.Equal(6, tiles.Length);
		Assert.Equal(Color.white, tiles[0].color);
		Assert.Equal(new Color(0.3f, 0.3f, 0.3f, 1), tiles[1].color);
		Assert.Equal("tile saved", tiles[2].sprite.name);
		Assert.Contains(g.All("Digit(Clone)"), d => d.GetComponent<SpriteRenderer>().sprite.name == "digit 6");
		CamPanLevelSelect pages = g.Get<CamPanLevelSelect>("Main Camera");
		g.Tap("Arrow right");
		g.Tap("Arrow right");
		g.Wait(2);
		Assert.Equal(1, pages.targpage);
		// The expected page position is 2 * 5 * 1080 / 1920 = 5.625, so page 1 sits at x 5.625,
		// checked to 2 decimal places.
		Assert.Equal(2 * 5 * 1080 / 1920f, pages.transform.position.x, 2);
		// A swipe to the right, 100 to 900, is expected to turn back to page 0.
		g.Touch(new Vector2(100, 1000));
		g.Touch(new Vector2(500, 1000));
		g.Touch(new Vector2(900, 1000));
		g.Release();
		g.Wait(2);
		Assert.Equal(0, pages.targpage);
		// Two fingers pinch from 480 pixels apart to 80 apart. This is expected to store a
		// tileZoom of 0.45, down from 0.5, and to reload Selection, which makes two loads counted.
		g.Touch(new Vector2(300, 1000), new Vector2(780, 1000));
		g.Touch(new Vector2(500, 1000), new Vector2(580, 1000));
		g.Release();
		g.Frames(2);
		Assert.Equal(0.45f, PlayerPrefs.GetFloat("tileZoom"), 3);
		Assert.Equal(2, g.Said.Count(s => s == "scene loaded: Selection"));
		// Index 1 picks the second tile, so levelselect is expected to be 1.
		g.TapThrough("Tile(Clone)", 1);
		Assert.Equal("MainTest", Host.Scene);
		Assert.Equal(1, LevelTileSpawner.levelselect);
	}

	[Fact]
	public void APuzzleIsSolvedByDraggingSigilsOntoNodes() {
		Game g = Game.Open("MainTest", 1);
		g.Wait(0.2f);
		Assert.Equal("digit 1", g.Get<SpriteRenderer>("Digit(Clone)").sprite.name);
		Camera cam = g.Get<Camera>("Main Camera");
		float size = cam.orthographicSize;
		Vector3 pos = cam.transform.position;
		// Two taps one frame apart are expected to change the orthographic size.
		g.Tap(new Vector2(540, 1700));
		g.Frames(1);
		g.Tap(new Vector2(540, 1700));
		Assert.NotEqual(size, cam.orthographicSize);
		g.Frames(1);
		// A drag to the right is expected to pan the camera left, to a smaller x.
		g.Drag(new Vector2(300, 1200), new Vector2(500, 1200));
		g.Frames(5);
		Assert.True(cam.transform.position.x < pos.x);
		// With one sign placed, the line is expected to be white with alpha 0.6, that is white
		// minus 0.4 alpha. Once both ends hold signs, it turns pink, the level is done and three
		// Flash objects appear.
		g.Drag(g.At("Sign(Clone)", 0), g.At(g.Node(0, 0)));
		Assert.Equal(Color.white - new Color(0, 0, 0, 0.4f), g.Get<SpriteRenderer>("Line(Clone)").color);
		g.Drag(g.At("Sign(Clone)", 1), g.At(g.Node(4, 0)));
		g.Frames(3);
		Assert.Equal(pink, g.Get<SpriteRenderer>("Line(Clone)").color);
		Assert.True(SaveLoad.savedGame.getDone(1, 0));
		Assert.Equal(3, g.All("Flash(Clone)").Count());
		// A tap in the middle of the screen then leaves the solved level for Selection, where tile
		// 0 shows white as done.
		g.Tap(new Vector2(540, 900));
		g.Wait(1.2f);
		Assert.Equal("Selection", Host.Scene);
		Assert.Equal(Color.white, g.Get<SpriteRenderer>("Tile(Clone)").color);
	}

	[Fact]
	public void BackFromAPuzzleSavesTheSigilsAndReopeningRestoresThem() {
		Game g = Game.Open("MainTest", 1);
		g.Wait(0.2f);
		// One sign is left on the node at (4, 0) before Back. Reopening tile 0 is expected to
		// restore it at x 4 with that node pink, and the other sign at y -2.
		g.Drag(g.At("Sign(Clone)", 0), g.At(g.Node(4, 0)));
		g.TapThrough("Back");
		Assert.Equal("Selection", Host.Scene);
		Assert.Equal("tile saved", g.Get<SpriteRenderer>("Tile(Clone)").sprite.name);
		g.TapThrough("Tile(Clone)", 0);
		g.Wait(0.3f);
		Assert.Equal(4, g.Find("Sign(Clone)", 0).transform.position.x, 2);
		Assert.Equal(pink, g.Node(4, 0).GetComponent<SpriteRenderer>().color);
		Assert.Equal(-2, g.Find("Sign(Clone)", 1).transform.position.y, 2);
	}

	/// <summary>The nodes of a line that no other component holds.</summary>
	internal static GameObject[] freeEnds(GameObject line) {
		// A node counts as free when its NodeInst.lines, after nulls and duplicates are dropped,
		// holds exactly one line, which is this one. Null entries in the line's own nodes are
		// skipped.
		return line.GetComponent<LineInst>().nodes.Where(n => n != null && n.GetComponent<NodeInst>().lines.Where(x => x != null).Distinct().Count() == 1).ToArray();
	}

	/// <summary>Takes the tray's front sigil twice, onto two ends of the line that no other component holds.</summary>
	internal static void takeOntoEnds(Game g, GameObject line) {
		ArcadeSigilSpawner tray = g.Get<ArcadeSigilSpawner>("Tray");
		// tempsign[0] is reset before each take, so both drops use sigil 0. Each drop is one touch
		// on the tray, one on the end and a release, which makes three frames.
		foreach (GameObject end in freeEnds(line).Take(2)) {
			tray.tempsign[0] = 0;
			g.Touch(g.At("Tray"));
			g.Touch(g.At(end));
			g.Release();
		}
	}

	/// <summary>Lights the first drawn line with two free ends and waits out its fade.</summary>
	internal static void clearALine(Game g) {
		// First throws if no drawn line has two free ends. The 1.6 s wait is about 48 frames.
		takeOntoEnds(g, g.All("Line(Clone)").First(l => freeEnds(l).Length >= 2));
		g.Wait(1.6f);
	}

	[Fact]
	public void AnArcadeRunScoresComboAndEndsOnAFullTray() {
		Game g = Game.Open("ArcadePlay", 101);
		// Ten frames let the board draw its first three lines before the test looks at them.
		g.Frames(10);
		DrawerArc drawer = g.Get<DrawerArc>("DrawerArc");
		Assert.Equal(3, drawer.numLines());
		Assert.Equal("sigil 1", g.Get<SpriteRenderer>("Tray slot 1").sprite.name);
		clearALine(g);
		Assert.Equal(100, drawer.score);
		Assert.Equal(2, drawer.comboMult);
		Assert.True(g.Get<Transform>("Combo meter").localScale.x > 0);
		clearALine(g);
		// The second clear adds 200, twice the first clear's 100, in line with comboMult 2 after
		// the first.
		Assert.Equal(300, drawer.score);
		g.Frames(2);
		Assert.Equal(4, drawer.numLines());
		Assert.Contains(g.All("Digit(Clone)"), d => d.GetComponent<SpriteRenderer>().sprite.name == "digit 3");
		// A tray filled with sigil 0 and no moves for five seconds is expected to end the run. The
		// score of 300 then becomes HS101.
		g.Get<ArcadeSigilSpawner>("Tray").tempsign = new int[] { 0, 0, 0 };
		g.Wait(5);
		Assert.False(drawer.playing);
		g.Tap(new Vector2(540, 900));
		g.Wait(1.2f);
		Assert.Equal("ArcadeSelect", Host.Scene);
		Assert.Equal(300, PlayerPrefs.GetInt("HS101"));
		Assert.Contains(g.All("Digit(Clone)"), d => d.GetComponent<SpriteRenderer>().sprite.name == "digit 3");
	}

	[Fact]
	public void AnArcadeRunLeftWithBackResumes() {
		Game g = new Game("ArcadeSelect");
		g.TapThrough("Arcade 102");
		Assert.Equal("ArcadePlay", Host.Scene);
		g.Frames(10);
		clearALine(g);
		ArcadeSigilSpawner tray = g.Get<ArcadeSigilSpawner>("Tray");
		tray.tempsign[0] = 0;
		g.Touch(g.At("Tray"));
		g.Touch(g.At(g.Find("Node(Clone)", 0)));
		g.Release();
		Vector2 placed = g.Find("Sign(Clone)", 0).transform.position;
		// The array is cloned so the saved snapshot cannot change with the live DrawerArc before
		// the comparison after reopening.
		bool[] drawn = (bool[])g.Get<DrawerArc>("DrawerArc").totdrew.Clone();
		g.TapThrough("Back");
		Assert.Equal("ArcadeSelect", Host.Scene);
		Assert.Equal("border saved", g.Get<SpriteRenderer>("Border 102").sprite.name);
		g.TapThrough("Arcade 102");
		g.Wait(0.3f);
		DrawerArc drawer = g.Get<DrawerArc>("DrawerArc");
		Assert.Equal(100, drawer.score);
		Assert.Equal(drawn, drawer.totdrew);
		// The positions are compared as F2 strings, so float noise beyond two decimals does not
		// fail the test.
		Assert.Equal(placed.ToString(), ((Vector2)g.Find("Sign(Clone)", 0).transform.position).ToString());
	}

	[Fact]
	public void OptionsAreAppliedAndKeptForTheNextRun() {
		Game g = new Game("Menu");
		g.TapThrough("Button Options");
		Vector2 knob = g.At("Sound knob");
		// The target is knob - (bar.x - knob.x, 0) * -1 = knob + (bar.x - knob.x, 0), which has x
		// equal to bar.x. Dragging the knob onto the Sound bar's centre is therefore expected to
		// give 0.5.
		g.Drag(knob, knob - new Vector2(g.At("Sound bar").x - knob.x, 0) * -1);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("VolumeS"), 2);
		Assert.Equal(0.5f, AudioListener.volume, 2);
		// knob.x - bar.x is the knob's starting offset from the bar centre. Tapping half that
		// offset left of the Music bar's centre is expected to give music volume 0.25.
		g.Tap(g.At("Music bar") - new Vector2(knob.x - g.At("Sound bar").x, 0) / 2);
		Assert.Equal(0.25f, Music.instance.GetComponent<AudioSource>().volume, 2);
		g.Tap("Glow option");
		g.Tap("Background option");
		g.Tap("Portrait lock");
		Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
		SaveLoad.savedGame.setDone(1, 0, true);
		Vector2 sigil = g.At("Reset sigil");
		// Dragging the reset sigil 1000 pixels right is expected to clear the done mark set just
		// before.
		g.Drag(sigil, sigil + new Vector2(1000, 0));
		g.Frames(1);
		Assert.False(SaveLoad.savedGame.getDone(1, 0));

		// Reusing g.Path reopens the same prefs.txt and save files, so the options set above must
		// come back.
		g = new Game("Menu", g.Path);
		Assert.Equal(0.25f, Music.instance.GetComponent<AudioSource>().volume, 2);
		// With portrait locked and a 1920x1080 held screen, turned is true, so Screen.width gives
		// heldHeight, 1080.
		Host.SetScreen(1920, 1080);
		g.Frames(1);
		Assert.Equal(1080, Screen.width);
		Assert.False(SaveLoad.savedGame.getDone(1, 0));
		g.TapThrough("Button Options");
		Assert.True(g.Heard("sound: ting at volume 0.5"));
		Assert.Equal(0, g.Find("Sound knob").transform.position.x, 2);
		// An alpha of 0.33 marks the glow and background options as off, and 1 marks the portrait
		// lock as on. With glow and background off, the particle systems in MainTest are expected
		// not to play.
		Assert.Equal(0.33f, g.Get<SpriteRenderer>("Glow option").color.a, 2);
		Assert.Equal(0.33f, g.Get<SpriteRenderer>("Background option").color.a, 2);
		Assert.Equal(1, g.Get<SpriteRenderer>("Portrait lock").color.a, 2);
		StoreCont.packSelected = 1;
		LevelTileSpawner.levelselect = 0;
		g.Go("MainTest");
		Assert.False(g.Get<ParticleSystem>("Node(Clone)").isPlaying);
		Assert.False(g.Get<ParticleSystem>("Background 1").isPlaying);
	}

	[Fact]
	public void AboutScrollsAndOpensTheLinks() {
		Game g = new Game("About");
		Transform cam = g.Find("Main Camera").transform;
		float top = cam.position.y;
		// Moving the finger down the page is expected to scroll the camera down. The later wait
		// lets it settle before the links are tapped.
		g.Touch(new Vector2(540, 900));
		g.Touch(new Vector2(540, 1200));
		g.Touch(new Vector2(540, 1300));
		g.Release();
		Assert.True(cam.position.y < top);
		g.Wait(2);
		g.Tap("Site link");
		// OpenURL hands the link to Host.Print with an "open URL: " prefix, which Heard searches
		// for.
		Assert.True(g.Heard("open URL: http://studioblog.example/"));
		g.Tap("Mail link");
		Assert.True(g.Heard("open URL: mailto:contact@gamestudio.example"));
	}

	[Fact]
	public void TutorialPagesTurnWithArrowsAndSwipes() {
		Game g = new Game("Tutorial");
		CamPanTut pages = g.Get<CamPanTut>("Main Camera");
		g.Tap("Arrow right");
		g.Tap("Arrow right");
		g.Wait(2);
		Assert.Equal(1, pages.targpage);
		// A swipe to the left, 900 to 100, is expected to turn at least one page further. The
		// camera is then expected to sit at targpage * 5.625.
		g.Touch(new Vector2(900, 1000));
		g.Touch(new Vector2(500, 1000));
		g.Touch(new Vector2(100, 1000));
		g.Release();
		g.Wait(3);
		Assert.True(pages.targpage > 1);
		Assert.Equal(pages.targpage * 2 * 5 * 1080 / 1920f, pages.transform.position.x, 2);
	}

	[Fact]
	public void ExitQuits() {
		Game g = new Game("Menu");
		g.TapThrough("Button Exit");
		// Application.Quit sets QuitAsked and prints "quit" only the first time it is called.
		Assert.True(Host.QuitAsked);
		Assert.True(g.Heard("quit"));
	}

	[Fact]
	public void SavedProgressLoadsAtStart() {
		Game g = new Game("Menu");
		// The progress is saved to disk explicitly. The next Game constructor replaces
		// SaveLoad.savedGame with a new Gamestate, so getDone(2, 1) is true only if the game loads
		// the saved files at start.
		SaveLoad.savedGame.setDone(2, 1, true);
		SaveLoad.Save();
		// Saving arcade state only for 102 is expected to give Border 102 the saved sprite and
		// leave Border 101 plain.
		SaveLoad.savedSignsArc.setState(102, new int[0], new float[0], new float[0], 0, 1, 0, new int[] { -1, -1, -1 }, new bool[8], new bool[8], new int[8], 0);
		SaveLoad.SaveArc();
		g = new Game("Menu", g.Path);
		Assert.True(SaveLoad.savedGame.getDone(2, 1));
		g.TapThrough("Button ArcadeSelect");
		Assert.Equal("border saved", g.Get<SpriteRenderer>("Border 102").sprite.name);
		Assert.Equal("border", g.Get<SpriteRenderer>("Border 101").sprite.name);
	}
}
