using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The host's part: builds the level "PingPong" in code, as the scene would hold it, and registers it
/// so that Application.LoadLevel("PingPong") builds it again. Missing art is left blank.
/// </summary>
public static class Level
{
	public static GameObject ball;

	// Registers and builds the level, and starts its scripts.
	public static void open()
	{
		Player.levels["PingPong"] = build;
		Player.Load("PingPong");
	}

	static void build()
	{
		new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
		ball = new GameObject("Ball");
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<Collider>();
		ball.AddComponent<AudioSource>();
		BallPP script = ball.AddComponent<BallPP>();
		script.clickToStart = text("ClickToStart", -40, -3, "CLICK TO START", 8);
		script.gameMusicOption = text("Music", 6, -15.5f, "", 4);
		script.restartLevel = text("Restart", -30, 2, "Restart", 4);
		script.gameScoreComp = text("ScoreComp", -6, 15.5f, "", 0);
		script.gameScoreUser = text("ScoreUser", -6, -15.5f, "", 0);
		script.speedPP = text("Speed", 0, 15.5f, "", 0);
		script.userLives = text("Lives", 0, -15.5f, "Lives: 10", 0);
		script.bonusPointsTextMesh = text("Bonus", 6, 15.5f, "+500", 0);
		script.speededUpText = text("SpeedBanner", -30, 8, "Speed: 1", 0);
		script.userLivesText = text("LivesBanner", -30, -8, "", 0);
		script.youWinLosePP = text("WinLose", -30, 6, "", 0);
		script.finalScorePP = text("FinalScore", -30, 4.5f, "Score:", 0).gameObject;
		script.gameScorePP = text("FinalScoreValue", -30, 3.5f, "", 0);
		script.gameScorePP.transform.parent = script.finalScorePP.transform;
		row("BrickComp", "brickComp", 13);
		row("BrickUser", "brickUser", -13);
		script.brickRowComp = Player.prefab(row("BrickComp", "brickComp", 13));
		script.brickRowUser = Player.prefab(row("BrickUser", "brickUser", -13));
		script.particles_splash = Player.prefab(new GameObject("Splash"));
		GameObject paddle = new GameObject("PaddleComp");
		paddle.transform.position = new Vector3(0, 11, 0);
		box(paddle, 3, 0.5f);
		paddle.AddComponent<PaddleComp>().ball = ball.transform;
		GameObject mochi = new GameObject("Mochi");
		mochi.AddComponent<DemoGUI>();
		mochi.AddComponent<MochiObject>();
	}

	// A text, clickable where it is given a width.
	static TextMesh text(string name, float x, float y, string shown, float width)
	{
		GameObject obj = new GameObject(name);
		obj.transform.position = new Vector3(x, y, 0);
		if (width > 0) box(obj, width, 1.5f);
		TextMesh mesh = obj.AddComponent<TextMesh>();
		mesh.text = shown;
		return mesh;
	}

	static void box(GameObject obj, float width, float height)
	{
		obj.AddComponent<Collider>().size = new Vector3(width, height, 1);
	}

	// A row of five bricks, each with its name, tag and collider.
	static GameObject row(string brickName, string tag, float y)
	{
		GameObject row = new GameObject(brickName + "Row");
		for (int x = -6; x <= 6; x += 3) {
			GameObject brick = new GameObject(brickName);
			brick.tag = tag;
			brick.transform.position = new Vector3(x, y, 0);
			box(brick, 2, 1);
			brick.transform.parent = row.transform;
		}
		return row;
	}

	// The object of that name with a collider that lies nearest the ball.
	public static GameObject nearest(string name)
	{
		return Player.scene.Where(o => o.name == name && o != ball && o.GetComponent<Collider>() != null)
			.OrderBy(o => Mathf.Abs(o.transform.position.x - ball.transform.position.x) + Mathf.Abs(o.transform.position.y - ball.transform.position.y)).First();
	}

	// What the screen shows: each text in the camera's view, the ball and the music.
	public static string screen()
	{
		StringBuilder shown = new StringBuilder();
		foreach (GameObject obj in Player.scene) {
			TextMesh mesh = obj.GetComponent<TextMesh>();
			if (mesh != null && Mathf.Abs(obj.transform.position.x) <= 10 && Mathf.Abs(obj.transform.position.y) <= 16) {
				shown.AppendLine("  " + obj.name + " " + at(obj.transform.position) + ": " + mesh.text);
			}
		}
		shown.Append("  Ball " + at(ball.transform.position) + " velocity " + at(ball.GetComponent<Rigidbody>().velocity) + ", music " + (ball.GetComponent<AudioSource>().isPlaying ? "on" : "off"));
		return shown.ToString();
	}

	static string at(Vector3 v)
	{
		return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", v.x, v.y);
	}
}
