// A plain stand-in for the Unity engine: the scene's objects, their components and the scripts'
// base class, only as far as the game's scripts, the example and the tests use them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		// Takes effect at the end of the frame.
		public static void Destroy(GameObject obj)
		{ Player.destroyed.Add(obj); }

		public static GameObject Instantiate(GameObject original)
		{ return Instantiate(original, original.transform.position, original.transform.rotation); }

		// Puts a copy of the object, with its children and components, into the scene.
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = original.copy(null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
	}

	public class GameObject : Object
	{
		public string name;
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();

		// A new object is in the scene; Player.prefab takes an asset out of it.
		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Player.scene.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			add(component);
			return component;
		}

		void add(Component component)
		{
			component.gameObject = this;
			components.Add(component);
		}

		public T GetComponent<T>() where T : Component
		{ return components.OfType<T>().FirstOrDefault(); }

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{ return Player.scene.Where(o => o.tag == tag).ToArray(); }

		internal GameObject copy(Transform parent)
		{
			GameObject copy = new GameObject(name);
			copy.tag = tag;
			copy.components.Clear();
			foreach (Component component in components) {
				copy.add(component.clone());
			}
			copy.transform = copy.GetComponent<Transform>();
			copy.transform.parent = parent;
			foreach (Transform child in transform.children) {
				child.gameObject.copy(copy.transform);
			}
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string name { get { return gameObject.name; } }
		public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }

		internal virtual Component clone()
		{ return (Component)MemberwiseClone(); }
	}

	public class Transform : Component
	{
		Transform up;
		Vector3 place;
		internal List<Transform> children = new List<Transform>();
		public Quaternion rotation = Quaternion.identity;

		// Positions are in world space; moving a transform moves its children with it.
		public Vector3 position
		{
			get { return place; }
			set {
				foreach (Transform child in children) {
					child.position += value - place;
				}
				place = value;
			}
		}

		public Transform parent
		{
			get { return up; }
			set {
				if (up != null) up.children.Remove(this);
				up = value;
				if (up != null) up.children.Add(this);
			}
		}

		internal override Component clone()
		{
			Transform copy = (Transform)base.clone();
			copy.up = null;
			copy.children = new List<Transform>();
			return copy;
		}
	}

	// Start, Update, OnGUI and OnCollisionEnter are sent by name, as Unity does.
	public class MonoBehaviour : Component
	{
		// Runs the routine up to its first yield now, and the rest as its waits end.
		public void StartCoroutine(IEnumerator routine)
		{ Player.resume(new Player.Routine { owner = this, steps = routine }); }

		public void Invoke(string methodName, float time)
		{ InvokeRepeating(methodName, time, -1); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{ Player.invokes.Add(new Player.Call { owner = this, method = methodName, time = Player.clock + time, repeat = repeatRate }); }

		public void CancelInvoke(string methodName)
		{ Player.invokes.RemoveAll(c => c.owner == this && c.method == methodName); }
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{ this.seconds = seconds; }
	}
}
