// A plain stand-in for the Unity engine: keyboard and mouse as the host feeds them through Player,
// and the immediate-mode button.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Space, Escape, Menu, UpArrow, R, F9, F10 }

	public static class Input
	{
		public static Vector3 mousePosition;
		internal static bool mouseUp;
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> released = new HashSet<KeyCode>();

		public static bool GetKey(KeyCode key)
		{ return held.Contains(key); }

		public static bool GetKeyUp(KeyCode key)
		{ return released.Contains(key); }

		// "Jump" is the space bar.
		public static bool GetButtonUp(string buttonName)
		{ return buttonName == "Jump" && GetKeyUp(KeyCode.Space); }

		public static bool GetMouseButtonUp(int button)
		{ return button == 0 && mouseUp; }
	}

	public static class GUI
	{
		// True in the frame whose mouse-up lies inside the rect, in the mouse's coordinates.
		public static bool Button(Rect position, string text)
		{
			Vector3 mouse = Input.mousePosition;
			return Input.mouseUp && mouse.x >= position.x && mouse.x <= position.x + position.width && mouse.y >= position.y && mouse.y <= position.y + position.height;
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}
}
