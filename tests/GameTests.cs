using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static, so these run one at a time, each on a level built by the example.
public class GameTests
{
	StringWriter output = new StringWriter();

	public GameTests()
	{
		Console.SetOut(output);
		File.Delete("PlayerPrefs.txt");
		Level.open();
	}

	static TextMesh text(string name)
	{
		return Player.scene.Select(o => o.GetComponent<TextMesh>()).First(t => t != null && t.name == name);
	}

	static Vector3 velocity
	{
		get { return Level.ball.GetComponent<Rigidbody>().velocity; }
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
}
