/*
 * Checks the game end to end through Player. Each test captures the console, deletes the stored
 * preferences and opens the level, then feeds clicks, keys, collisions and waits, and checks the
 * text meshes, the ball's body and the printed output. Player, Time, PlayerPrefs and
 * PaddleComp.paddleSmoothTime are static, and the preferences live in a file in the working
 * folder, so state carries from one step to the next. Helpers look objects up by name in
 * Player.scene, which holds neither prefabs nor objects destroyed in an earlier frame.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static, so these run one at a time, each on a level built by the example.
public class GameTests
{
	/// <summary>
	/// Collects everything written to the console, including Debug.Log and the "page:" lines of
	/// Application.ExternalCall, for lines() to count.
	/// </summary>
	StringWriter output = new StringWriter();

	public GameTests()
	{
		// The capture is set before the level opens so that messages sent while the scripts start
		// are kept. The file is deleted first so that Start finds no stored music setting.
		Console.SetOut(output);
		File.Delete("PlayerPrefs.txt");
		Level.open();
	}

	static TextMesh text(string name)
	{
		// First throws if no live text has that name.
		return Player.scene.Select(o => o.GetComponent<TextMesh>()).First(t => t != null && t.name == name);
	}

	static Vector3 velocity
	{
		get { return Level.ball.GetComponent<Rigidbody>().velocity; }
		set { Level.ball.GetComponent<Rigidbody>().velocity = value; }
	}

	static int count(string name)
	{
		return Player.scene.Count(o => o.name == name);
	}

	int lines(string part)
	{
		// Counts over all output since the constructor, so counts from earlier steps in the same
		// test add up.
		return output.ToString().Split('\n').Count(l => l.Contains(part));
	}

	// Resumes and runs until the ball is launched.
	static void play()
	{
		// PauseAndResume first sees the launch velocity 1.2 s after the resuming input (its frame
		// plus 59 frames of 0.02 s). The key frame plus 60 frames here covers that.
		Player.Key(KeyCode.Space);
		Player.Run(1.2f);
	}

	static void clearRow(string brick)
	{
		// The count is taken once, so exactly the bricks present are hit, each removed through
		// Level.nearest. The run afterwards gives the row time to come back.
		for (int i = count(brick); i > 0; i--) {
			Player.Collide(Level.ball, Level.nearest(brick));
		}
		Player.Run(2.5f);
	}

	[Fact]
	public void LevelOpensPaused()
	{
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(0, text("ClickToStart").transform.position.x);
		Assert.Equal("Speed: 1", text("Speed").text);
		Assert.Equal("Computer: 0", text("ScoreComp").text);
		Assert.Equal("You: 0", text("ScoreUser").text);
		Assert.Equal(new Vector3(0, 0, 0), Level.ball.transform.position);
		Assert.Equal(new Vector3(0, 0, 0), velocity);
		Assert.False(Level.ball.GetComponent<AudioSource>().isPlaying);
	}

	[Theory]
	[InlineData("MusicOn", true)]
	[InlineData("musicon", false)]
	public void OnlyMusicOnStartsTheMusic(string stored, bool plays)
	{
		// The comparison is case-sensitive: only the exact "MusicOn" starts the music.
		PlayerPrefs.SetString("gameMusicIsOff", stored);
		Level.open();
		Assert.Equal(plays, Level.ball.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void DemoButtonSendsOneScorePerClick()
	{
		// GUI.Button compares raw mouse coordinates with its rect. Two of these three clicks fall
		// inside the button. None of them hits a collider, so the game stays paused.
		Player.Click(200, 120);
		Player.Click(420, 145);
		Player.Click(100, 120);
		Assert.Equal(2, lines("This won't work untill exported to a SWF"));
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void BridgeCallsLogTheirWarning()
	{
		// initMochi and each of the two static calls log the warning once, three lines in all.
		new GameObject("Mochi").AddComponent<MochiObject>().initMochi(null);
		MochiObject.showLeaderBoard("YOUR_LEADERBOARD_ID");
		MochiObject.sendScoreWithName("YOUR_LEADERBOARD_ID", 12345, "player");
		Assert.Equal(3, lines("This won't work untill exported to a SWF"));
	}

	[Fact]
	public void PauseAndResume()
	{
		// (3, 3) lies in no collider box. (0, -3) lies in ClickToStart's 8 by 1.5 box, which the
		// level has moved to x = 0.
		Player.Click(3, 3);
		Assert.Equal(0, Time.timeScale);
		Player.Click(0, -3);
		Assert.Equal(-40, text("ClickToStart").transform.position.x);
		Player.Run(0.12f);
		Assert.Equal(0, text("SpeedBanner").transform.position.x);
		Assert.Equal(new Vector3(0, 0, 0), velocity);
		Player.Run(1.06f);
		Assert.Equal(new Vector3(9, 9, 0), velocity);
		Assert.Equal(-30, text("SpeedBanner").transform.position.x);
		Player.Key(KeyCode.Space);
		Assert.Equal("CLICK TO RESUME", text("ClickToStart").text);
		Assert.Equal(0, text("ClickToStart").transform.position.x);
		Vector3 stopped = Level.ball.transform.position;
		// Player.Collide skips the collision while timeScale is 0, and bodies move by velocity
		// times a deltaTime of 0, so neither the ball nor the score changes.
		Player.Collide(Level.ball, Level.nearest("BrickComp"));
		Player.Run(3);
		Assert.Equal(stopped, Level.ball.transform.position);
		Assert.Equal("You: 0", text("ScoreUser").text);
		Player.Key(KeyCode.Escape);
		Assert.Equal(1, Time.timeScale);
		Player.Key(KeyCode.Menu);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void MusicClickSwitchesAndIsKept()
	{
		// (6, -15.5) is the Music text's 4-wide box. The setting is written to the preferences
		// file, so the restart click at (-30, 2) keeps the music on, and so does reopening the
		// level.
		Player.Click(6, -15.5f);
		Assert.True(Level.ball.GetComponent<AudioSource>().isPlaying);
		Assert.Equal("Music: On", text("Music").text);
		Assert.Equal("MusicOn", PlayerPrefs.GetString("gameMusicIsOff"));
		Player.Click(-30, 2);
		Assert.True(Level.ball.GetComponent<AudioSource>().isPlaying);
		Player.Click(6, -15.5f);
		Assert.False(Level.ball.GetComponent<AudioSource>().isPlaying);
		Assert.Equal("Music: Off", text("Music").text);
		Level.open();
		Assert.False(Level.ball.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void ComputerBrickHitAndClearedRow()
	{
		play();
		float smoothTime = PaddleComp.paddleSmoothTime;
		Player.Collide(Level.ball, Level.nearest("BrickComp"));
		Assert.Equal(4, count("BrickComp"));
		Assert.Equal(1, count("Splash"));
		Assert.Equal("You: 10", text("ScoreUser").text);
		for (int i = 0; i < 4; i++) {
			Player.Collide(Level.ball, Level.nearest("BrickComp"));
		}
		Player.Run(0.3f);
		// Five bricks at 10 make 50, plus 500 for the cleared row: 550.
		Assert.Equal("You: 550", text("ScoreUser").text);
		Assert.Equal("Speed: 2", text("Speed").text);
		Assert.Equal("Speed: 2", text("SpeedBanner").text);
		Assert.Equal(0, text("SpeedBanner").transform.position.x);
		// Level 2 takes 0.22 off the computer paddle's smooth time.
		Assert.Equal(smoothTime - 0.22f, PaddleComp.paddleSmoothTime);
		Assert.Equal(5, count("BrickComp"));
		Player.Run(2);
		Assert.Equal(new Vector3(10, 10, 0), velocity);
		Assert.Equal("+690", text("Bonus").text);
		Player.Collide(Level.ball, Level.nearest("BrickComp"));
		// At level 2 a brick adds 20: 550 + 20 = 570.
		Assert.Equal("You: 570", text("ScoreUser").text);
	}

	[Fact]
	public void TwelfthClearedRowWins()
	{
		play();
		for (int row = 1; row <= 12; row++) {
			Assert.Equal("", text("WinLose").text);
			clearRow("BrickComp");
		}
		Assert.Equal("You Win", text("WinLose").text);
		Assert.Equal(0, text("WinLose").transform.position.x);
		Assert.Equal(0, text("FinalScoreValue").transform.position.x);
		Assert.Equal(0, text("Restart").transform.position.x);
		Assert.Equal("You: " + text("FinalScoreValue").text, text("ScoreUser").text);
		Assert.Equal(new Vector3(0, 0, 0), velocity);
		Player.Run(4);
		Assert.Equal("0", text("Bonus").text);
		// The last page call submits the final score as its last argument.
		string sent = output.ToString().Split('\n').Last(l => l.Contains("page:")).Trim();
		Assert.StartsWith("page: kongregate.stats.submit(", sent);
		Assert.EndsWith(", " + text("FinalScoreValue").text + ")", sent);
	}

	[Fact]
	public void OwnBrickHitsCostLivesUntilGameOver()
	{
		play();
		Player.Collide(Level.ball, Level.nearest("BrickUser"));
		Assert.Equal("Computer: 10", text("ScoreComp").text);
		Assert.Equal(4, count("BrickUser"));
		// Each cleared own row costs one life and comes back with five bricks.
		clearRow("BrickUser");
		Assert.Equal("Lives: 9", text("Lives").text);
		Assert.Equal("Lives: 9", text("LivesBanner").text);
		Assert.Equal(5, count("BrickUser"));
		for (int row = 2; row <= 9; row++) {
			clearRow("BrickUser");
		}
		Assert.Equal("Lives: 1", text("Lives").text);
		Assert.Equal("", text("WinLose").text);
		clearRow("BrickUser");
		Assert.Equal("Game Over", text("WinLose").text);
		Assert.Equal(0, text("Restart").transform.position.x);
		Assert.Equal("0", text("FinalScoreValue").text);
		Assert.Equal(2, lines("page: kongregate.stats.submit("));
	}

	[Fact]
	public void RestartStartsOver()
	{
		play();
		// After F9 and F10 change the level and lives, the restart click rebuilds everything. That
		// includes the 0.6 smooth time, which PaddleComp.Start sets.
		Player.Key(KeyCode.F9);
		Player.Key(KeyCode.F10);
		Player.Click(-30, 2);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("Speed: 1", text("Speed").text);
		Assert.Equal("You: 0", text("ScoreUser").text);
		Assert.Equal("Lives: 10", text("Lives").text);
		Assert.Equal(0.6f, PaddleComp.paddleSmoothTime);
		play();
		Player.Run(2);
		Assert.Equal("+490", text("Bonus").text);
		Player.Key(KeyCode.F9);
		Assert.Equal("Speed: 2", text("Speed").text);
	}

	[Fact]
	public void UpArrowSpeedsAndRDropsTheBall()
	{
		play();
		// Holding for 0.1 s is five frames with the key held, then one key-up frame.
		Player.Hold(KeyCode.UpArrow, 0.1f);
		Assert.True(velocity.x > 9.2f && velocity.y > 9.2f);
		Player.Key(KeyCode.R);
		Assert.Equal(new Vector3(0, 0, 0), Level.ball.transform.position);
		Assert.Equal(new Vector3(0, 0, 0), velocity);
		Player.Run(2.1f);
		Assert.Equal(new Vector3(9, 9, 0), velocity);
	}

	[Fact]
	public void F9AndF10TakeTheRowPaths()
	{
		play();
		Player.Run(1);
		Player.Key(KeyCode.F9);
		Assert.Equal("You: 500", text("ScoreUser").text);
		Assert.Equal("Speed: 2", text("SpeedBanner").text);
		Player.Key(KeyCode.F10);
		Assert.Equal("Lives: 9", text("LivesBanner").text);
		Assert.Equal(0, text("LivesBanner").transform.position.x);
	}

	[Fact]
	public void WhilePlayingTheTimersRun()
	{
		play();
		// A slow ball at the centre stays clear of the edges, so only the timers change its
		// velocity.
		Level.ball.transform.position = new Vector3(0, 0, 0);
		velocity = new Vector3(0.5f, 0.5f, 0);
		Player.Run(2);
		Assert.Equal("+490", text("Bonus").text);
		Player.Run(5.7f);
		// After 7.7 s of play, x has grown by 1.1 three times, and y has grown both by those three
		// steps and by 1.06 ten times.
		Assert.Equal(0.5f * 1.1f * 1.1f * 1.1f, velocity.x, 3);
		Assert.Equal(0.5f * 1.1f * 1.1f * 1.1f * (float)Math.Pow(1.06, 10), velocity.y, 3);
		Player.Run(11.2f);
		Assert.Equal(1, lines("page: kongregate.stats.submit("));
		Player.Run(30);
		Assert.Equal(2, lines("page: kongregate.stats.submit("));
	}

	[Fact]
	public void LostBallIsBroughtBack()
	{
		play();
		Level.ball.transform.position = new Vector3(8.5f, 0, 0);
		Player.Run(0.2f);
		Assert.Equal(new Vector3(0, 0, 0), Level.ball.transform.position);
		Player.Run(2);
		Assert.Equal(new Vector3(9, 9, 0), velocity);
	}

	[Fact]
	public void ComputerPaddleFollowsTheBall()
	{
		// While paused, deltaTime is 0, so SmoothDamp's temp is 0 and its decay is exp(0) = 1. It
		// returns target + (current - target) = current, and the paddle stays put.
		Player.Run(1);
		Assert.Equal(0, Player.scene.First(o => o.name == "PaddleComp").transform.position.x);
		play();
		Player.Run(0.3f);
		float x = Player.scene.First(o => o.name == "PaddleComp").transform.position.x;
		// After the launch, the paddle with its 0.6 smooth time moves toward the ball but stays
		// behind it.
		Assert.True(x > 0.5f && x < Level.ball.transform.position.x);
	}

	[Fact]
	public void BonusNeverGoesBelowZero()
	{
		play();
		Player.Key(KeyCode.F9);
		Player.Key(KeyCode.F9);
		Player.Key(KeyCode.F9);
		// 160 s at level 4 run the bonus down to "+0", and it never shows a minus sign on the way.
		for (int tick = 0; tick < 80; tick++) {
			Player.Run(2);
			Assert.DoesNotContain("-", text("Bonus").text);
		}
		Assert.Equal("+0", text("Bonus").text);
	}

	[Fact]
	public void AccelerationStaysInsideItsLimits()
	{
		BallPP ball = Level.ball.GetComponent<BallPP>();
		// A y of 3.9 is multiplied by 1.06 while -4 is left as it is. An x of 8.9 is multiplied by
		// 1.1 while a (1, -9) velocity is left unchanged.
		velocity = new Vector3(1, 3.9f, 0);
		ball.AccelerateOnYAxis();
		Assert.Equal(3.9f * 1.06f, velocity.y, 4);
		velocity = new Vector3(1, -4, 0);
		ball.AccelerateOnYAxis();
		Assert.Equal(-4, velocity.y);
		velocity = new Vector3(8.9f, -8.9f, 0);
		ball.AccelerateBall();
		Assert.Equal(8.9f * 1.1f, velocity.x, 4);
		velocity = new Vector3(1, -9, 0);
		ball.AccelerateBall();
		Assert.Equal(new Vector3(1, -9, 0), velocity);
	}

	[Fact]
	public void MiddleLevelValues()
	{
		play();
		for (int level = 2; level <= 5; level++) {
			Player.Key(KeyCode.F9);
		}
		Assert.Equal("Speed: 5", text("Speed").text);
		// Levels 2 to 5 take 0.22, 0.12, 0.02 and 0.02 off, 0.38 in all.
		Assert.Equal(0.6f - 0.22f - 0.12f - 0.02f - 0.02f, PaddleComp.paddleSmoothTime, 4);
		Player.Run(2.1f);
		Assert.Equal(new Vector3(16, 16, 0), velocity);
		Assert.Equal("+1280", text("Bonus").text);
		int score = int.Parse(text("ScoreUser").text.Substring(5));
		Player.Collide(Level.ball, Level.nearest("BrickComp"));
		// At level 5 a computer brick adds 50.
		Assert.Equal("You: " + (score + 50), text("ScoreUser").text);
		velocity = new Vector3(15, 15, 0);
		Level.ball.GetComponent<BallPP>().AccelerateBall();
		// 15 × 1.1 = 16.5.
		Assert.Equal(16.5f, velocity.x, 4);
	}
}
