// A plain stand-in for the Unity engine: bodies, colliders and the camera's raycast, with no
// collision detection; the host delivers collisions through Player.Collide.
using System.Linq;

namespace UnityEngine
{
	// Each frame moves its transform by velocity times the scaled frame time.
	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	// A box around the object's position, for the raycast.
	public class Collider : Component
	{
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class Collision
	{
		public GameObject gameObject;
		public Collider collider;

		public Collision(GameObject other)
		{
			gameObject = other;
			collider = other.GetComponent<Collider>();
		}
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit
	{
		public Transform transform;
	}

	// Orthographic and looking along +z: the screen point (X, Y) is the world point (X, Y).
	public class Camera : Component
	{
		public static Camera main
		{ get { return Player.scene.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); } }

		public Ray ScreenPointToRay(Vector3 position)
		{ return new Ray(new Vector3(position.x, position.y, transform.position.z), new Vector3(0, 0, 1)); }
	}

	public static class Physics
	{
		// Hits the nearest object along +z whose collider box holds the ray's point.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			foreach (GameObject obj in Player.scene.OrderBy(o => o.transform.position.z)) {
				Collider box = obj.GetComponent<Collider>();
				Vector3 place = obj.transform.position;
				if (box != null && place.z >= ray.origin.z && Mathf.Abs(ray.origin.x - place.x) <= box.size.x / 2 && Mathf.Abs(ray.origin.y - place.y) <= box.size.y / 2) {
					hitInfo.transform = obj.transform;
					return true;
				}
			}
			return false;
		}
	}
}
