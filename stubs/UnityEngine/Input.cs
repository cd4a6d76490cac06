// Stand-in for Unity's Input on a touch device, written for this project; not Unity's code. The host
// queues finger and key changes through InputHost; each takes effect at the start of the next frame,
// with Unity's touch phases (Began, Moved, Stationary, Ended).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public enum KeyCode { Escape = 27 }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly List<Touch> touches = new List<Touch>();
		static readonly HashSet<string> keysHeld = new HashSet<string>();
		static readonly HashSet<string> keysDown = new HashSet<string>();
		internal static readonly List<(int finger, int kind, Vector2 position)> queued = new List<(int, int, Vector2)>();
		internal static readonly List<string> queuedKeys = new List<string>();
		static Vector3 lastPosition;

		public static int touchCount
		{
			get { return touches.Count; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		/// <summary>On a touch device the mouse follows the last touch.</summary>
		public static Vector3 mousePosition
		{
			get { return lastPosition; }
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && touches.Exists(t => t.fingerId == 0 && t.phase == TouchPhase.Began);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && touches.Exists(t => t.fingerId == 0 && t.phase == TouchPhase.Ended);
		}

		public static bool GetKey(KeyCode key) { return keysHeld.Contains(key.ToString().ToLowerInvariant()); }
		public static bool GetKeyDown(string name) { return keysDown.Contains(name.ToLowerInvariant()); }

		/// <summary>No stick or wheel on the device.</summary>
		public static float GetAxis(string axisName)
		{
			return 0f;
		}

		internal static void BeginFrame()
		{
			foreach (var q in queued)
			{
				int i = touches.FindIndex(t => t.fingerId == q.finger);
				Touch touch = i >= 0 ? touches[i] : new Touch { fingerId = q.finger, position = q.position };
				touch.deltaPosition = q.kind == 0 ? Vector2.zero : q.position - touch.position;
				touch.position = q.position;
				touch.phase = q.kind == 0 ? TouchPhase.Began : q.kind == 1 ? TouchPhase.Moved : TouchPhase.Ended;
				if (i >= 0)
					touches[i] = touch;
				else
					touches.Add(touch);
				lastPosition = q.position;
			}
			queued.Clear();
			foreach (string key in queuedKeys)
			{
				keysHeld.Add(key);
				keysDown.Add(key);
			}
			queuedKeys.Clear();
		}

		internal static void EndFrame()
		{
			touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < touches.Count; i++)
			{
				Touch t = touches[i];
				t.phase = TouchPhase.Stationary;
				t.deltaPosition = Vector2.zero;
				touches[i] = t;
			}
			keysHeld.ExceptWith(keysDown);
			keysDown.Clear();
		}

		internal static void Reset()
		{
			touches.Clear();
			queued.Clear();
			queuedKeys.Clear();
			keysHeld.Clear();
			keysDown.Clear();
			lastPosition = Vector3.zero;
		}
	}

	/// <summary>The host's fingers and keys: each call takes effect at the next frame.</summary>
	public static class InputHost
	{
		public static void FingerDown(int finger, Vector2 position) { Input.queued.Add((finger, 0, position)); }
		public static void FingerMove(int finger, Vector2 position) { Input.queued.Add((finger, 1, position)); }
		public static void FingerUp(int finger, Vector2 position) { Input.queued.Add((finger, 2, position)); }

		/// <summary>A key pressed for one frame.</summary>
		public static void Key(string name) { Input.queuedKeys.Add(name.ToLowerInvariant()); }
	}
}
