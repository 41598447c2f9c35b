// A plain stand-in for the Unity engine: values, time, text, audio, stored preferences, the log and
// the calls to the hosting page.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public static readonly Vector3 zero = new Vector3(0, 0, 0);

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{ return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{ return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

		public static Vector3 operator *(Vector3 a, float d)
		{ return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public static readonly Quaternion identity = new Quaternion { w = 1 };
	}

	public static class Mathf
	{
		public static float Abs(float f)
		{ return Math.Abs(f); }

		// A critically damped spring toward the target, over the scaled frame time.
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
		{
			float omega = 2 / Math.Max(0.0001f, smoothTime);
			float change = current - target;
			float temp = (currentVelocity + omega * change) * Time.deltaTime;
			float decay = (float)Math.Exp(-omega * Time.deltaTime);
			currentVelocity = (currentVelocity - omega * temp) * decay;
			return target + (change + temp) * decay;
		}
	}

	// Waits, invokes and bodies run on scaled time; Update and OnGUI run every frame.
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class AudioSource : Component
	{
		public bool isPlaying;

		public void Play()
		{ isPlaying = true; }

		public void Stop()
		{ isPlaying = false; }
	}

	// Kept in PlayerPrefs.txt in the working folder, a key=value a line, so that the next start reads them back.
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";

		static Dictionary<string, string> read()
		{
			Dictionary<string, string> prefs = new Dictionary<string, string>();
			if (File.Exists(file)) {
				foreach (string line in File.ReadAllLines(file)) {
					prefs[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
				}
			}
			return prefs;
		}

		public static string GetString(string key)
		{ return read().GetValueOrDefault(key, ""); }

		public static void SetString(string key, string value)
		{
			Dictionary<string, string> prefs = read();
			prefs[key] = value;
			File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{ Console.WriteLine(message); }
	}

	public static class Application
	{
		// At the end of the frame the scene goes and the level registered in Player.levels is built again.
		public static void LoadLevel(string name)
		{ Player.levelToLoad = name; }

		// Prints the call as the hosting page would receive it.
		public static void ExternalCall(string functionName, params object[] args)
		{ Console.WriteLine("page: " + functionName + "(" + string.Join(", ", args.Select(a => a is string ? "\"" + a + "\"" : a)) + ")"); }
	}
}
