// A plain stand-in for the Unity engine: the player loop that the engine owns. The host (example/)
// and the tests build a level, register it for Application.LoadLevel and run frames with input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		public static float frameLength = 0.02f;
		public static List<GameObject> scene = new List<GameObject>();
		public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		// Scaled time, kept in double so that long runs keep their waits exact.
		internal static double clock;
		internal static List<Routine> routines = new List<Routine>();
		internal static List<Call> invokes = new List<Call>();
		internal static HashSet<GameObject> destroyed = new HashSet<GameObject>();
		internal static string levelToLoad;
		static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

		internal class Routine { public MonoBehaviour owner; public IEnumerator steps; public double wake; }
		internal class Call { public MonoBehaviour owner; public string method; public double time; public float repeat; }

		// Clears the scene, builds the level registered under the name and starts its scripts.
		public static void Load(string level)
		{
			scene.Clear();
			routines.Clear();
			invokes.Clear();
			started.Clear();
			destroyed.Clear();
			levelToLoad = null;
			levels[level]();
			start();
		}

		// Takes a built object and its children out of the scene, as a prefab asset.
		public static GameObject prefab(GameObject asset)
		{
			scene.RemoveAll(tree(asset).Contains);
			return asset;
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / frameLength); i++) {
				Frame();
			}
		}

		// The left button released at the screen point (x, y).
		public static void Click(float x, float y)
		{
			Input.mousePosition = new Vector3(x, y, 0);
			Input.mouseUp = true;
			Frame();
		}

		public static void Key(KeyCode key)
		{
			Input.released.Add(key);
			Frame();
		}

		public static void Hold(KeyCode key, float seconds)
		{
			Input.held.Add(key);
			Run(seconds);
			Input.held.Remove(key);
			Key(key);
		}

		// Physics stands still while time does, so a paused game takes no collision.
		public static void Collide(GameObject obj, GameObject other)
		{
			if (Time.timeScale > 0) {
				foreach (MonoBehaviour script in obj.components.OfType<MonoBehaviour>().ToArray()) {
					send(script, "OnCollisionEnter", new Collision(other));
				}
			}
			Frame();
		}

		public static void Frame()
		{
			start();
			Time.deltaTime = frameLength * Time.timeScale;
			clock += Time.deltaTime;
			foreach (Routine routine in routines.ToArray()) {
				if (clock >= routine.wake && routines.Contains(routine)) resume(routine);
			}
			foreach (Call call in invokes.ToArray()) {
				if (clock >= call.time && invokes.Contains(call)) {
					if (call.repeat < 0) invokes.Remove(call);
					else call.time += call.repeat;
					send(call.owner, call.method);
				}
			}
			foreach (GameObject obj in scene) {
				Rigidbody body = obj.GetComponent<Rigidbody>();
				if (body != null) obj.transform.position += body.velocity * Time.deltaTime;
			}
			foreach (MonoBehaviour script in scripts()) {
				send(script, "Update");
			}
			foreach (MonoBehaviour script in scripts()) {
				send(script, "OnGUI");
			}
			Input.mouseUp = false;
			Input.released.Clear();
			foreach (GameObject gone in destroyed.SelectMany(tree).ToArray()) {
				gone.transform.parent = null;
				scene.Remove(gone);
				routines.RemoveAll(r => r.owner.gameObject == gone);
				invokes.RemoveAll(c => c.owner.gameObject == gone);
			}
			destroyed.Clear();
			if (levelToLoad != null) Load(levelToLoad);
		}

		internal static void resume(Routine routine)
		{
			routines.Remove(routine);
			if (routine.steps.MoveNext()) {
				WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
				routine.wake = clock + (wait == null ? 0 : wait.seconds);
				routines.Add(routine);
			}
		}

		// Start runs once, as a coroutine where it is one, before the script's first Update.
		static void start()
		{
			foreach (MonoBehaviour script in scripts()) {
				if (started.Add(script) && send(script, "Start") is IEnumerator steps) {
					script.StartCoroutine(steps);
				}
			}
		}

		static IEnumerable<GameObject> tree(GameObject obj)
		{ return obj.transform.children.SelectMany(child => tree(child.gameObject)).Prepend(obj); }

		static MonoBehaviour[] scripts()
		{ return scene.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray(); }

		static object send(MonoBehaviour script, string message, params object[] args)
		{
			MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return method == null ? null : method.Invoke(script, args);
		}
	}
}
