// The host's part: opens the level, then turns each command on standard input into frames and
// prints what the screen shows.
using System;
using System.Globalization;
using UnityEngine;

Level.open();
Console.WriteLine(Level.screen());
string line;
// Runs until standard input ends. Blank lines are skipped, and every other line is echoed before
// it is run.
while ((line = Console.ReadLine()) != null) {
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0) continue;
	Console.WriteLine("> " + line);
	try {
		switch (words[0]) {
			// With the orthographic camera, screen and world points are equal, so "click 0 -3"
			// lands on the ClickToStart text once the level has moved it to x = 0.
			case "click": Player.Click(number(words[1]), number(words[2])); break;
			case "key": Player.Key(key(words[1])); break;
			case "hold": Player.Hold(key(words[1]), number(words[2])); break;
			// nearest's First throws InvalidOperationException when no object of that name
			// remains.
			case "hit": Player.Collide(Level.ball, Level.nearest(words[1])); break;
			case "wait": Player.Run(number(words[1])); break;
			default: throw new FormatException();
		}
		Console.WriteLine(Level.screen());
	}
	catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is InvalidOperationException) {
		// Missing words, bad numbers, unknown keys or commands, and names with no object all end
		// here. The loop goes on without printing the screen.
		Console.WriteLine("? " + line + ": the commands are click X Y, key NAME, hold NAME SECONDS, hit NAME, wait SECONDS");
	}
}

static float number(string word)
{
	return float.Parse(word, CultureInfo.InvariantCulture);
}

static KeyCode key(string name)
{
	KeyCode key = Enum.Parse<KeyCode>(name, true);
	// Enum.Parse also takes numbers: "3" gives UpArrow, whose name differs from "3", so the key is
	// refused.
	if (!key.ToString().Equals(name, StringComparison.OrdinalIgnoreCase)) throw new FormatException();
	return key;
}
