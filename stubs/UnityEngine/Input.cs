// Stand-in for the Unity engine (UnityEngine): Input (queued touches, mouse, keys), Touch, TouchPhase, KeyCode, Screen.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public enum KeyCode { None = 0, Escape = 27 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;

		internal static void Reset() { width = 1280; height = 720; }
	}

	public static class Input
	{
		static List<Touch> s_Touches = new List<Touch>();
		static List<Touch> s_QueuedTouches = new List<Touch>();
		static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_QueuedKeys = new HashSet<KeyCode>();
		static Vector3 s_LastMousePosition;
		static Vector3 s_MouseDelta;

		public static Vector3 mousePosition { get; set; }
		public static int touchCount { get { return s_Touches.Count; } }

		public static Touch GetTouch(int index) { return s_Touches[index]; }
		public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }

		/// <summary>
		/// Only Mouse X and Mouse Y give a value here: the mouse movement since the previous Step
		/// times 0.1. Any other name reads 0, where Unity throws for an axis that is not set up and
		/// defines Horizontal and Vertical by default.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			return axisName == "Mouse X" ? s_MouseDelta.x * 0.1f : axisName == "Mouse Y" ? s_MouseDelta.y * 0.1f : 0f;
		}

		internal static void QueueTouch(int fingerId, Vector2 position, TouchPhase phase)
		{
			s_QueuedTouches.Add(new Touch { fingerId = fingerId, position = position, phase = phase });
		}

		internal static void PressKey(KeyCode key) { s_QueuedKeys.Add(key); }

		internal static void BeginFrame()
		{
			// As on a device, a finger that is down and not reported again stays on the screen, stationary.
			foreach (Touch t in s_Touches)
				if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled && !s_QueuedTouches.Exists(q => q.fingerId == t.fingerId))
					s_QueuedTouches.Add(new Touch { fingerId = t.fingerId, position = t.position, phase = TouchPhase.Stationary });
			s_Touches = s_QueuedTouches.OrderBy(t => t.fingerId).ToList();
			s_QueuedTouches = new List<Touch>();
			s_Keys = s_QueuedKeys;
			s_QueuedKeys = new HashSet<KeyCode>();
			bool began = s_Touches.Count > 0 && s_Touches[0].phase == TouchPhase.Began;
			if (s_Touches.Count > 0) mousePosition = s_Touches[0].position;
			s_MouseDelta = began ? Vector3.zero : mousePosition - s_LastMousePosition;
			s_LastMousePosition = mousePosition;
			Camera cam = Camera.main;
			if (!began || cam == null) return;
			RaycastHit2D hit = Physics2D.GetRayIntersection(cam.ScreenPointToRay(mousePosition));
			if (hit.collider != null) hit.collider.gameObject.SendMessageToAll("OnMouseDown", null);
		}

		internal static void Reset()
		{
			s_Touches.Clear();
			s_QueuedTouches.Clear();
			s_Keys.Clear();
			s_QueuedKeys.Clear();
			mousePosition = s_LastMousePosition = s_MouseDelta = Vector3.zero;
			Screen.Reset();
		}
	}
}
