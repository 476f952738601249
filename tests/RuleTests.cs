/*
 * Xunit tests that open game scenes through the Game harness, drive them with drags, touches and
 * waits in frames or seconds, and then check objects, colours, camera size, save state and scene
 * names. Some tests open a scene and wait briefly before giving input. Others first write into
 * static stores such as LevelData, ArcadeData, SaveLoad and StoreCont, and only then go to the
 * scene that uses them. The level-building test removes the levels it added in a finally block, so
 * the shared packs return to their earlier length.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on.</summary>
public class RuleTests {
	/// <summary>
	/// Byte colours are converted to float Color, so Assert.Equal compares them in the same form as
	/// SpriteRenderer.color.
	/// </summary>
	static readonly Color pink = new Color32(255, 67, 197, 255);
	static readonly Color cyan = new Color32(124, 233, 254, 255);
	/// <summary>
	/// White with alpha lowered by 0.4, giving (1,1,1,0.6), the colour an unlit line is expected to
	/// show.
	/// </summary>
	static readonly Color unlit = Color.white - new Color(0, 0, 0, 0.4f);

	/// <summary>
	/// Opens MainTest at the given pack and level, then runs 0.2 seconds so tests read the scene
	/// after that time has passed.
	/// </summary>
	static Game puzzle(int pack, int level) {
		Game g = Game.Open("MainTest", pack, level);
		g.Wait(0.2f);
		return g;
	}

	[Theory]
	[InlineData(1, 2, "0,0 0,4 2,2 4,0 4,4")]
	[InlineData(1, 5, "0,0 0,4 4,0 4,4")]
	[InlineData(1, 3, "0,0 0.5,0 3.5,0 4,0")]
	[InlineData(2, 1, "0,-1.5 0,-2 0,1.5 0,2 1.5,0 3,-1.5 3,-2 3,1.5 3,2")]
	public void NodesStandAtEndsCrossingsAndTouchingPoints(int pack, int level, string expected) {
		Game g = puzzle(pack, level);
		// Two decimals with trailing zeros dropped, so 0.5 prints as 0.5 and 3 prints as 3.
		// Ordinal sorting removes any dependence on spawn order and puts '-' before digits, which
		// is why 0,-1.5 comes before 0,1.5 in the expected data.
		IEnumerable<string> nodes = g.All("Node(Clone)").Select(n => string.Format("{0:0.##},{1:0.##}", n.transform.position.x, n.transform.position.y)).OrderBy(s => s, System.StringComparer.Ordinal);
		Assert.Equal(expected, string.Join(" ", nodes));
	}

	[Fact]
	public void ALineLightsOnlyWithExactlyTwoSigilsSharingAColour() {
		Game g = puzzle(1, 2);
		GameObject rising = g.Find("Line(Clone)", 0), falling = g.Find("Line(Clone)", 1);
		g.Drag(g.At("Sign(Clone)", 1), g.At(g.Node(0, 0)));
		g.Drag(g.At("Sign(Clone)", 2), g.At(g.Node(4, 4)));
		g.Frames(2);
		Assert.Equal(unlit, rising.GetComponent<SpriteRenderer>().color);
		// A third sigil at the crossing 2,2 puts three on the rising line, which stays unlit.
		g.Drag(g.At("Sign(Clone)", 0), g.At(g.Node(2, 2)));
		g.Frames(2);
		Assert.Equal(unlit, rising.GetComponent<SpriteRenderer>().color);
		// This leaves 0,0 and 2,2 on the rising line and 0,4 and 2,2 on the falling one, so each
		// holds exactly two and shows its colour.
		g.Drag(g.At("Sign(Clone)", 2), g.At(g.Node(0, 4)));
		g.Frames(2);
		Assert.Equal(pink, rising.GetComponent<SpriteRenderer>().color);
		Assert.Equal(cyan, falling.GetComponent<SpriteRenderer>().color);
	}

	[Fact]
	public void NarrowFiguresAndNearlyInsideCirclesStillBuildTheirBoards() {
		// The current lengths are the indices the new entries will take, used both to open them
		// and to remove them afterwards.
		int level = LevelData.packar[0].getlength(), field = ArcadeData.packar[0].getlength();
		// A vertical line whose two sigils share 0,0, and a circle centred at 0.5,0.5 with radius
		// 1.2 that reaches about 1.91 from the origin, just inside radius 2.
		LevelData.packar[0].add(new Line[] { new Line(0, 0, 0, 4) }, new Circ[0], new Sign[] { new Sign(0, 0, pink, 1), new Sign(0, 0, pink, 1) });
		ArcadeData.packar[0].add(new Line[0], new Circ[] { new Circ(0, 0, 2), new Circ(0.5f, 0.5f, 1.2f) }, new Sign[0]);
		try {
			Game g = puzzle(1, level);
			Assert.DoesNotContain(g.Said, s => s.Contains("Exception"));
			// Rounded to two decimals so small float error cannot fail the comparison.
			Assert.Equal(new[] { -2f, -3.4f }, g.All("Sign(Clone)").Select(s => (float)System.Math.Round(s.transform.position.y, 2)));
			g = new Game("Menu");
			// Arcade packs are addressed here as 101 plus the entry index.
			StoreCont.packSelected = 101 + field;
			SaveLoad.savedSignsArc.setState(101 + field, new int[0], new float[0], new float[0], 0, 1, 0, new int[] { -1, -1, -1 }, new bool[] { true, true }, new bool[2], new int[2], 0);
			g.Go("ArcadePlay");
			Assert.NotEmpty(g.All("Node(Clone)"));
			// Every node's x and y must be a real number on these figures.
			Assert.All(g.All("Node(Clone)"), n => Assert.False(float.IsNaN(n.transform.position.x) || float.IsNaN(n.transform.position.y)));
		} finally {
			LevelData.packar[0].levels.RemoveAt(level);
			ArcadeData.packar[0].levels.RemoveAt(field);
		}
	}

	[Fact]
	public void ADraggedSigilKeepsItsFreeNodeWhenACloserOneIsHeld() {
		Game g = new Game("Menu");
		StoreCont.packSelected = 101;
		bool[] drawn = new bool[8];
		drawn[2] = drawn[5] = drawn[7] = true;
		SaveLoad.savedSignsArc.setState(101, new int[0], new float[0], new float[0], 0, 1, 0, new int[] { -1, -1, -1 }, drawn, new bool[8], new int[8], 0);
		g.Go("ArcadePlay");
		ArcadeSigilSpawner tray = g.Get<ArcadeSigilSpawner>("Tray");
		GameObject held = g.Node(3, 3), crossing = g.Node(Mathf.Sqrt(7), 3);
		// Setting tempsign[0] before each tray drag fixes what the first tray slot hands out.
		tray.tempsign[0] = 0;
		g.Drag(g.At("Tray"), Host.ScreenPoint(new Vector3(2.4f, 3, 0)));
		GameObject sigil = g.Find("Sign(Clone)");
		g.Wait(1);
		g.Drag(g.At(sigil), g.At(held));
		tray.tempsign[0] = 1;
		g.Drag(g.At("Tray"), g.At(crossing));
		Assert.Same(g.Find("Sign(Clone)", 1), crossing.GetComponent<NodeInst>().sign);
		g.Wait(1);
		// 2.8 lies 0.2 from the held node at x 3 and about 0.15 from the crossing at √7 ≈ 2.65.
		// The closer node is taken by the second sigil, so the dragged one must keep 3,3.
		g.Drag(g.At(sigil), Host.ScreenPoint(new Vector3(2.8f, 3, 0)));
		Assert.Same(sigil, held.GetComponent<NodeInst>().sign);
		Assert.Equal(held.transform.position, sigil.transform.position);
	}

	[Fact]
	public void AnArcadeComponentLeftBeforeItsFadeEndsIsShownUnfadedAndTheComboShrinksBack() {
		Game g = Game.Open("ArcadePlay", 101);
		g.Frames(10);
		DrawerArc drawer = g.Get<DrawerArc>("DrawerArc");
		int digits = g.All("Digit(Clone)").Count();
		// With time left, a multiplier of 12 must add exactly one Digit, and zero time must remove
		// it again.
		drawer.comboMult = 12;
		drawer.comboTime = 5;
		g.Frames(2);
		Assert.Equal(digits + 1, g.All("Digit(Clone)").Count());
		drawer.comboTime = 0;
		g.Frames(2);
		Assert.Equal(digits, g.All("Digit(Clone)").Count());
		// Chooses a line with at least two free ends so takeOntoEnds has places to put sigils.
		GameObject line = g.All("Line(Clone)").First(l => JobTests.freeEnds(l).Length >= 2);
		JobTests.takeOntoEnds(g, line);
		g.Wait(0.4f);
		// At 0.4 seconds the fade is under way. Moving sign 0 to another line must then set alpha
		// to 0 and award no score.
		Assert.True(line.GetComponent<LineInst>().fade.a > 0);
		GameObject other = JobTests.freeEnds(g.All("Line(Clone)").First(l => l != line && JobTests.freeEnds(l).Length > 0))[0];
		g.Drag(g.At(g.Find("Sign(Clone)", 0)), g.At(other));
		g.Wait(0.5f);
		Assert.Equal(0, line.GetComponent<LineInst>().fade.a);
		Assert.Equal(0, drawer.score);
	}

	[Fact]
	public void SpreadingFingersNeverMakesThePuzzleCameraLarger() {
		Game g = puzzle(1, 0);
		Camera cam = g.Get<Camera>("Main Camera");
		float size = cam.orthographicSize;
		// The finger gap grows from 100 to 200 to 500 pixels, a spreading pinch.
		g.Touch(new Vector2(500, 1400), new Vector2(600, 1400));
		g.Touch(new Vector2(450, 1400), new Vector2(650, 1400));
		g.Touch(new Vector2(300, 1400), new Vector2(800, 1400));
		g.Release();
		Assert.True(cam.orthographicSize <= size);
	}

	[Fact]
	public void SaveKeysMatchOnlyTheirOwnPackAndLevel() {
		Gamestate state = new Gamestate();
		state.setDone(1, 2, true);
		Assert.True(state.getDone(1, 2));
		Assert.False(state.getDone(2, 1));
		Assert.False(state.getDone(1, 3));
		state.setDone(1, 2, false);
		Assert.False(state.getDone(1, 2));
		SignConfig signs = new SignConfig();
		Assert.False(signs.checkState(-1, 0));
		signs.setState(1, 2, new float[1], new float[1]);
		Assert.True(signs.checkState(1, 2));
		Assert.False(signs.checkState(2, 1));
		signs.clear();
		Assert.False(signs.checkState(1, 2));
		SignConfigArc arc = new SignConfigArc();
		arc.setState(101, null, null, null, 0, 1, 0, null, null, null, null, 0);
		Assert.True(arc.checkState(101));
		Assert.False(arc.checkState(102));
		arc.clear();
		Assert.False(arc.checkState(101));
	}

	[Fact]
	public void ASaveFileHoldingAForeignTypeIsRefused() {
		new Game("Splash");
		// A BinaryFormatter stream of List<string> takes the save file's place. Load must keep the
		// same savedGame object, and Save must then write a non-empty file.
		using (FileStream f = File.Create(Path.Combine(Host.DataPath, "gamedata.sav"))) {
			new BinaryFormatter().Serialize(f, new List<string> { "not a save" });
		}
		Gamestate before = SaveLoad.savedGame;
		SaveLoad.Load();
		Assert.Same(before, SaveLoad.savedGame);
		SaveLoad.Save();
		Assert.True(new FileInfo(Path.Combine(Host.DataPath, "gamedata.sav")).Length > 0);
	}

	[Fact]
	public void ArcadeScoresGrowWithTheComboUntilItRunsOut() {
		Game g = Game.Open("ArcadePlay", 101);
		g.Frames(10);
		DrawerArc drawer = g.Get<DrawerArc>("DrawerArc");
		drawer.comboMult = 3;
		drawer.comboTime = 5;
		JobTests.clearALine(g);
		Assert.Equal(300, drawer.score);
		Assert.Equal(4, drawer.comboMult);
		// Waiting 10.1 seconds with no further clears must drop the multiplier to 1.
		g.Wait(10.1f);
		Assert.Equal(1, drawer.comboMult);
	}

	[Fact]
	public void TheTrayShiftsForwardTakesBackADroppedSigilAndEndsTheRunWhenFull() {
		Game g = new Game("Menu");
		StoreCont.packSelected = 101;
		SaveLoad.savedSignsArc.setState(101, new int[0], new float[0], new float[0], 0, 1, 0, new int[] { 2, 1, -1 }, new bool[8], new bool[8], new int[8], 0);
		g.Go("ArcadePlay");
		ArcadeSigilSpawner tray = g.Get<ArcadeSigilSpawner>("Tray");
		tray.tempsign[2] = 0;
		g.Touch(g.At("Tray"));
		// Touching the tray takes the front entry and shifts the rest forward, leaving an empty -1
		// at the back.
		Assert.Equal(new int[] { 1, 0, -1 }, tray.tempsign);
		Assert.Equal(3, g.Find("Sign(Clone)").GetComponent<ArcSignInst>().sigs[0]);
		// Releasing away from every node returns the sigil to the front of the tray and removes
		// the sign object.
		g.Touch(new Vector2(540, 1000));
		g.Release();
		g.Frames(1);
		Assert.Equal(new int[] { 2, 1, 0 }, tray.tempsign);
		Assert.Empty(g.All("Sign(Clone)"));
		// With all three slots filled the run ends within five seconds: play stops, the tray
		// resets, and the arcade save for 101 is removed.
		g.Wait(5);
		Assert.False(g.Get<DrawerArc>("DrawerArc").playing);
		Assert.Equal(new int[] { -1, -1, -1 }, tray.tempsign);
		Assert.False(SaveLoad.savedSignsArc.checkState(101));
	}

	[Fact]
	public void AFadeLoadsItsFirstSceneAfterASecondOrAtOnceOnASecondTouch() {
		Game g = new Game("Menu");
		Fadeout fade = g.Get<Fadeout>("Fade");
		// A second startFade during a fade does not change the target, so About loads rather than
		// Options.
		fade.startFade("About");
		fade.startFade("Options");
		Assert.True(Inp.fading);
		// 0.9 seconds falls before the one-second mark and 1.1 seconds after it.
		g.Wait(0.9f);
		Assert.Equal("Menu", Host.Scene);
		g.Wait(0.2f);
		Assert.Equal("About", Host.Scene);
		Assert.False(Inp.fading);
		// Looked up again in the newly loaded scene.
		fade = g.Get<Fadeout>("Fade");
		fade.startFade("Tutorial");
		// One frame passes so the touch lands in a later frame than startFade, and it then loads
		// Tutorial at once.
		g.Frames(1);
		g.Touch(new Vector2(540, 960));
		Assert.Equal("Tutorial", Host.Scene);
	}
}
