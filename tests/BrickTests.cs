/*
 * Tests that drive the brick scene through Harness: Begin opens it, hands BrickMatch a level list
 * built from one Quest and starts the stage, and Play sends pointer moves, clicks, waits and
 * messages whose logged sounds and ad calls the asserts look for. Board rewrites only the grid
 * values in levelState, so the brick objects that Begin built stay as they are. Bricks fill each
 * column from index 0, and the "lowest" run is the one at the last filled indices. Every helper
 * reads the match and rows set by Begin, so Begin comes first.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The game scene "brick": stage, lift and drop, matching, rows, level end.
public class BrickTests : Harness {
	BrickMatch match;
	/// <summary>
	/// Number of heights Board fills in each column, the hei given to Begin.
	/// </summary>
	int rows;

	// Opens the scene, sets the first level and starts it with btn_start.
	string Begin(int hei, int itemCnt, float lifeTime = 20, int point = 5000, int levels = 1) {
		Open("brick");
		match = Find("BrickMatch").GetComponent<BrickMatch>();
		rows = hei;
		Quest quest = new Quest { wid = 10, hei = hei, lifeTime = lifeTime, itemCnt = itemCnt, point = point };
		match.levelInfo = Enumerable.Repeat(quest, levels).ToArray();
		return Play("wait 0.02", "click 240 400", "wait 4");
	}

	// A board of 1s and 2s where no two neighbours match, and a few cells set apart.
	void Board(params int[] cells) {
		for(int c = 0; c < 10; c++)
			for(int h = 0; h < rows; h++) match.levelState[c][h] = 1 + (c + h) % 2;
		// Cells come as triples of column, height, value: Board(0, 3, 11) puts 11 at column 0,
		// height 3.
		for(int i = 0; i < cells.Length; i += 3) match.levelState[cells[i]][cells[i + 1]] = cells[i + 2];
	}

	/// <summary>
	/// Pointer position in screen pixels, 40 pixels per column from x 60: column 2 gives "140 400".
	/// </summary>
	static string Column(int c) { return (60 + 40 * c) + " 400"; }

	static int Bricks() { return GameObject.FindGameObjectsWithTag("brick").Length; }

	[Fact]
	public void StartBuildsTheStage() {
		string log = Begin(4, 3);
		Assert.False(Find("btn_start").activeSelf);
		Assert.False(Find("_Start").activeSelf);
		Assert.Equal("LEVEL 1", Find("LevelBar").transform.Find("txt_level").GetComponent<TextMesh>().text);
		Assert.Contains("AdmobAd: interstitial load asked", log);
		Assert.Contains("sound: winopen1", log);
		Assert.Contains("sound: bonus", log);
		// Ten columns of four heights.
		Assert.Equal(40, Bricks());
		foreach(GameObject brick in GameObject.FindGameObjectsWithTag("brick")) {
			// The fourth underscore-separated part of a brick's name is its value, which must lie
			// within the itemCnt of 3 given to Begin.
			int value = int.Parse(brick.name.Split('_')[3]);
			Assert.InRange(value, 1, 3);
			Assert.Equal("Texture/brick/" + value, brick.renderer.sharedMaterial.mainTexture.name);
		}
		// The timer animation runs at 2 / lifeTime, 0.1 for a lifeTime of 20, checked to three
		// decimals.
		Assert.Equal(2f / 20, match.objTimer.animation["anim_timer"].speed, 3);
	}

	[Fact]
	public void PointerLightsAWallAndLiftsTheLowestRunThenDropsIt() {
		Begin(4, 3);
		// Column 0's 3 at height 0 joins the run only through column 1, so it stays.
		Board(0, 0, 3, 0, 2, 3, 0, 3, 3, 1, 0, 3, 1, 1, 3, 1, 2, 3);
		Play("move " + Column(2));
		Assert.True(Find("wall_col_2").renderer.enabled);
		// The character's x is -10 + 2 * column, so column 2 gives -6, and columns 0 and 1 give
		// -10 and -8.
		Assert.Equal(-6f, match.character.position.x);
		Play("move " + Column(0));
		Assert.False(Find("wall_col_2").renderer.enabled);
		Assert.Contains("sound: down", Play("click " + Column(0)));
		// Heights 2 and 3 of column 0 hold 3s and height 1 holds a 2, so the lifted run is two
		// long and leaves {3, 2, 0, 0}.
		Assert.Equal(2, match.hitItems.Count);
		Assert.Equal(new[] { 3, 2, 0, 0 }, match.levelState[0].Take(4));
		Play("move " + Column(1));
		Assert.Contains("sound: up", Play("click " + Column(1)));
		// The two 3s land at heights 4 and 5 of column 1, below its 1 at height 3, so they touch
		// no other 3, nothing clears and all 40 bricks remain.
		Assert.Equal(new[] { 3, 3, 3, 1, 3, 3, 0 }, match.levelState[1].Take(7));
		Assert.Equal(40, Bricks());
	}

	[Fact]
	public void StoneBlocksTheLift() {
		Begin(4, 3);
		Board(0, 3, 11);
		Play("move " + Column(0));
		Assert.Contains("sound: stone", Play("click " + Column(0)));
		Assert.Null(match.hitItem);
		Assert.Equal(11, match.levelState[0][3]);
	}

	[Fact]
	public void CanGoRefusesColumnsWithoutRoomOnTheWay() {
		Begin(4, 3);
		Board(0, 1, 3, 0, 2, 3, 0, 3, 3);
		// Values set far past the four built rows: with three bricks held, column 2 cannot be
		// reached from column 0, nor can column 7 beyond it, while column 1 can; from column 1,
		// column 4 is refused too.
		match.levelState[2][12] = 1;
		match.levelState[5][15] = 1;
		Play("move " + Column(0), "click " + Column(0));
		// Heights 1 to 3 of column 0 are 3s and height 0 is a 1, so three bricks are lifted.
		Assert.Equal(3, match.hitItems.Count);
		Play("move " + Column(2));
		Assert.Equal(-10f, match.character.position.x);
		Play("move " + Column(7));
		Assert.Equal(-10f, match.character.position.x);
		Play("move " + Column(1));
		Assert.Equal(-8f, match.character.position.x);
		Play("move " + Column(4));
		Assert.Equal(-8f, match.character.position.x);
	}

	[Fact]
	public void DropThatJoinsFourClearsThemAndTheCascadeScoresAHigherCombo() {
		Begin(6, 2);
		// Column 0's lowest 3 drops under column 1's 3s and clears with (2,4); column 2's 5 then
		// moves up and joins three more 5s.
		Board(0, 5, 3, 1, 4, 3, 1, 5, 3, 2, 4, 3, 2, 5, 5, 2, 3, 5, 3, 3, 5, 3, 4, 5);
		Play("move " + Column(0), "click " + Column(0), "move " + Column(1));
		Assert.Contains("sound: crash", Play("click " + Column(1), "wait 1"));
		// 400 for the first clear of four 3s and 800 for the four 5s of the cascade.
		Assert.Equal(400 + 800, match.score);
		Assert.Equal("1200 points", match.transform.Find("txt_score").GetComponent<TextMesh>().text);
		// 52 bricks: the 60 of six rows less the eight cleared.
		Assert.Equal(60 - 1 - 8 + 1, Bricks());
		// Column 1 keeps its board values at heights 0 to 3 and loses the 3s at heights 4 and 5
		// and the dropped one at 6.
		Assert.Equal(new[] { 2, 1, 2, 1, 0 }, match.levelState[1].Take(5));
		Assert.Equal(new[] { 1, 2, 1, 0 }, match.levelState[2].Take(4));
		// Column 3 lost its 5s at heights 3 and 4, and its 1 from height 5 moved up to height 3.
		Assert.Equal(new[] { 2, 1, 2, 1, 0 }, match.levelState[3].Take(5));
	}

	[Fact]
	public void DroppedBombClearsItsColumn() {
		Begin(4, 3);
		// The 10 at the bottom of column 0 is the bomb; dropped on column 1, it clears that
		// column's four bricks and itself, 40 - 5, scoring 500.
		Board(0, 3, 10);
		Play("move " + Column(0), "click " + Column(0), "move " + Column(1));
		Assert.Contains("sound: bomb", Play("click " + Column(1), "wait 0.1"));
		Assert.Equal(500, match.score);
		Assert.Equal(0, match.levelState[1].Sum());
		Assert.Equal(40 - 5, Bricks());
	}

	[Fact]
	public void TimerEventAddsRowsUntilTheGameIsOver() {
		Begin(4, 3, lifeTime: 1);
		// With a lifeTime of 1, one second adds a row of ten bricks, taking 40 to 50.
		Play("wait 1");
		Assert.Equal(50, Bricks());
		// Twelve more seconds of rows end the game, which removes every brick and disables
		// BrickMatch.
		string log = Play("wait 12");
		Assert.Contains("sound: gameover", log);
		Assert.Contains("AdmobAd: interstitial show asked", log);
		Assert.True(Find("retryMenu").activeSelf);
		Assert.Equal(0, Bricks());
		Assert.False(match.enabled);
		Assert.Contains("touched : btnRetryBack", Play("click 240 400"));
		Assert.False(Find("retryMenu").activeSelf);
		Assert.True(Find("btn_start").activeSelf);
	}

	[Fact]
	public void PauseStopsTimeAndQuitLoadsTheMenu() {
		Open("brick");
		// (400, 760) opens pauseMenu and freezes time; (80, 760) in that menu goes to scene index
		// 0.
		Play("wait 0.02", "click 400 760");
		Assert.True(Find("pauseMenu").activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Play("click 80 760");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void GrabItemAndMoveDirWorkFromOtherControls() {
		Begin(4, 3);
		Board(0, 3, 3);
		// GrabItem does what a click does: the first call lifts the single 3 from column 0, and
		// the second drops it at height 4 of column 1.
		Play("move " + Column(0), "send BrickMatch GrabItem");
		Assert.Single(match.hitItems);
		Play("move " + Column(1), "send BrickMatch GrabItem");
		Assert.Equal(3, match.levelState[1][4]);
		Play("send BrickMatch MoveDir true");
		Assert.Equal(-8f, match.rayObj.position.x);
		// Two left steps from -8 land on -10, the x of column 0, so a step left from the first
		// column does nothing.
		Play("send BrickMatch MoveDir false", "send BrickMatch MoveDir false");
		Assert.Equal(-10f, match.rayObj.position.x);
	}

	[Fact]
	public void ARowThatPushesABrickPastHeight14EndsTheGame() {
		Begin(4, 3);
		// Moves column 5's bottom brick from height 3 to 13 in both tables, which must agree: one
		// AddRow pushes it to 14 and the game goes on, and a second pushes it past 14 and ends it.
		match.itemTable[5][13] = match.itemTable[5][3];
		match.levelState[5][13] = match.levelState[5][3];
		match.itemTable[5][3] = null;
		match.levelState[5][3] = 0;
		Assert.DoesNotContain("gameover", Play("send timer SendMsg AddRow"));
		Assert.Contains("gameover", Play("send timer SendMsg AddRow"));
		// rety, as the retryMenu handler is spelt, asks for a new interstitial and returns to the
		// start button.
		Assert.Contains("interstitial load asked", Play("send retryMenu rety"));
		Assert.True(Find("btn_start").activeSelf);
	}

	[Fact]
	public void AStackHeldAtGameOverIsNotCarriedIntoTheNextStage() {
		Begin(4, 3);
		Play("move " + Column(0), "click " + Column(0));
		Assert.NotEmpty(match.hitItems);
		// Copies the brick instead of moving it, so the next AddRow ends the game while the lifted
		// stack is still held.
		match.itemTable[5][14] = match.itemTable[5][3];
		match.levelState[5][14] = match.levelState[5][3];
		Assert.Contains("gameover", Play("send timer SendMsg AddRow"));
		// StartMatch plus the four seconds that Begin also waits builds the next stage, which must
		// start with an empty hitItems.
		Play("send BrickMatch StartMatch", "wait 4");
		Assert.Empty(match.hitItems);
	}

	// Column 0's lowest 3 joins three more 3s around column 1's bottom.
	void Match() {
		// Column 0's 3 at height 3 sits under a 1, so one brick is lifted. Dropped at height 4 of
		// column 1, it joins the 3s at heights 2 and 3 and, through height 3, column 2's 3: four
		// bricks for 400 points.
		Board(0, 3, 3, 1, 2, 3, 1, 3, 3, 2, 3, 3);
		Play("move " + Column(0), "click " + Column(0), "move " + Column(1), "click " + Column(1));
	}

	[Fact]
	public void PassingTheLevelsPointsBuildsTheWallBonusAndStartsTheNextLevel() {
		Begin(4, 3, point: 300, levels: 2);
		Match();
		// 3.5 seconds is enough for the level to end once 400 beats the 300 points: twelve wall
		// blocks, each with its sound, bring the score to 6400.
		string log = Play("wait 3.5");
		Assert.Contains("sound: levelclear", log);
		Assert.Equal(12, log.Split("sound: levelblock").Length - 1);
		Assert.Equal(12, GameObject.FindGameObjectsWithTag("lastWall").Length);
		Assert.Equal("6400 points", match.transform.Find("txt_score").GetComponent<TextMesh>().text);
		// Ten seconds after the match, the wall is gone and level 2 has been built with 40 bricks.
		Play("wait 6.5");
		Assert.Equal(1, match.curLevel);
		Assert.Equal("LEVEL 2", Find("LevelBar").transform.Find("txt_level").GetComponent<TextMesh>().text);
		Assert.Empty(GameObject.FindGameObjectsWithTag("lastWall"));
		Assert.Equal(40, Bricks());
	}

	[Fact]
	public void ScoreEqualToThePointsDoesNotEndTheLevel() {
		Begin(4, 3, point: 400);
		Match();
		// A level ends only when the score goes above the points, not when it equals them.
		Assert.DoesNotContain("levelclear", Play("wait 1"));
		Assert.Equal(400, match.score);
	}

	[Fact]
	public void NextLevelFromTheCompleteMenuMovesOn() {
		Begin(4, 3, point: 300, levels: 2);
		Match();
		Play("wait 5");
		Assert.True(BrickMatch.levelEnded);
		// nextLevel hides completeMenu and asks for an interstitial; level 2 follows within five
		// seconds.
		Assert.Contains("interstitial load asked", Play("send completeMenu nextLevel"));
		Assert.False(Find("completeMenu").activeSelf);
		Play("wait 5");
		Assert.Equal("LEVEL 2", Find("LevelBar").transform.Find("txt_level").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void PassingTheLastLevelLoadsEndGame() {
		Begin(4, 3, point: 300);
		Match();
		Play("wait 0.1");
		// With only one level, passing it loads scene index 2 instead of a next level.
		Assert.Equal(2, Application.loadedLevel);
	}
}
