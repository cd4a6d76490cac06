// Stand-in for the Unity player loop, written for this project; not Unity's code. It keeps the live
// objects, delivers the lifecycle messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy),
// runs fixed frames of 1/60 s, loads scenes that the host registers, and destroys objects at the end
// of the frame. The host program drives it through EngineHost.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
		internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		internal static int wakeSuspended;
		internal static readonly List<GameObject> suspendedObjects = new List<GameObject>();

		internal static IEnumerable<GameObject> LiveObjects()
		{
			return objects.ToArray();
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
			if (wakeSuspended > 0)
				suspendedObjects.Add(go);
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name, false);
				if (t != null && typeof(Component).IsAssignableFrom(t))
					return t;
			}
			return null;
		}

		static bool ShouldBeActive(GameObject go)
		{
			return !go.destroyed && !go.isTemplate && !go.transform.root.gameObject.isTemplate && go.activeInHierarchy
				&& (wakeSuspended == 0 || !suspendedObjects.Contains(go));
		}

		/// <summary>Delivers Awake/OnEnable or OnDisable to a hierarchy whose active state changed.</summary>
		internal static void RefreshActive(GameObject go)
		{
			bool now = ShouldBeActive(go);
			if (now != go.engineActive)
			{
				go.engineActive = now;
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed && mb.owner == go)
					{
						if (now)
							Activate(mb);
						else
							Deactivate(mb);
					}
			}
			foreach (Transform child in go.transform.children.ToArray())
				RefreshActive(child.gameObject);
		}

		static void Activate(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Messages.Call(mb, "Awake");
			}
			if (mb.enabled && !mb.enableDelivered && mb.owner.engineActive && !mb.destroyed)
			{
				mb.enableDelivered = true;
				Messages.Call(mb, "OnEnable");
				if (!mb.started && !pendingStart.Contains(mb))
					pendingStart.Add(mb);
			}
		}

		static void Deactivate(MonoBehaviour mb)
		{
			Coroutines.Stop(mb, (string)null);
			if (mb.enableDelivered)
			{
				mb.enableDelivered = false;
				Messages.Call(mb, "OnDisable");
			}
		}

		internal static void ComponentAdded(Component c)
		{
			if (c is MonoBehaviour mb && c.owner.engineActive)
				Activate(mb);
			else if (c is MonoBehaviour && ShouldBeActive(c.owner))
				RefreshActive(c.owner);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || !mb.owner.engineActive)
				return;
			if (mb.enabled)
				Activate(mb);
			else if (mb.enableDelivered)
			{
				mb.enableDelivered = false;
				Messages.Call(mb, "OnDisable");
			}
		}

		/// <summary>Builds objects without waking them, then wakes them all, as a scene load does.</summary>
		internal static void BuildThenWake(Action build)
		{
			wakeSuspended++;
			List<GameObject> built;
			try
			{
				build();
			}
			finally
			{
				wakeSuspended--;
				built = suspendedObjects.ToList();
				if (wakeSuspended == 0)
					suspendedObjects.Clear();
			}
			if (wakeSuspended == 0)
				foreach (GameObject go in built)
					if (go.transform.parentTransform == null || !built.Contains(go.transform.parentTransform.gameObject))
						RefreshActive(go);
		}

		internal static void ScheduleDestroy(Object obj, float time)
		{
			destroyQueue.Add((obj, time));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray())
					DestroyNow(child.gameObject);
				go.activeSelfFlag = false;
				RefreshActive(go);
				foreach (Component c in go.components.ToArray())
					DestroyComponent(c);
				go.transform.SetParentKeepingNothing(null);
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour mb && mb.enableDelivered)
				{
					mb.enableDelivered = false;
					Messages.Call(mb, "OnDisable");
				}
				DestroyComponent(c);
				c.owner.components.Remove(c);
			}
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				Coroutines.Stop(mb, (string)null);
				Invokes.Cancel(mb, null);
				if (mb.awoken)
					Messages.Call(mb, "OnDestroy");
				pendingStart.Remove(mb);
			}
			c.destroyed = true;
		}

		static void ProcessDestroyQueue()
		{
			var due = destroyQueue.Where(d => d.time <= Time.time).ToList();
			destroyQueue.RemoveAll(d => d.time <= Time.time);
			foreach (var d in due)
				DestroyNow(d.obj);
		}

		static IEnumerable<MonoBehaviour> RunningBehaviours()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.engineActive && !go.destroyed)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour mb && mb.enableDelivered && !mb.destroyed)
							yield return mb;
		}

		static void SendToAll(string message)
		{
			foreach (MonoBehaviour mb in RunningBehaviours())
				if (mb.enableDelivered && mb.started && !mb.destroyed && Messages.Find(mb.GetType(), message) != null)
					Messages.Call(mb, message);
		}

		static void RunStarts()
		{
			while (pendingStart.Count > 0)
			{
				MonoBehaviour[] batch = pendingStart.ToArray();
				pendingStart.Clear();
				foreach (MonoBehaviour mb in batch)
					if (!mb.started && !mb.destroyed && mb.enableDelivered)
					{
						mb.started = true;
						Messages.Call(mb, "Start");
					}
			}
		}

		/// <summary>One frame of 1/60 s, in Unity's order.</summary>
		internal static void Frame()
		{
			Time.Advance();
			while (Time.ConsumeFixedStep())
			{
				SendToAll("FixedUpdate");
				Simulation.FixedStep();
				Coroutines.Resume(Coroutines.Phase.FixedUpdate);
			}
			Input.BeginFrame();
			RunStarts();
			SendToAll("Update");
			Coroutines.Resume(Coroutines.Phase.Update);
			Invokes.Run();
			SendToAll("LateUpdate");
			Scenes.ProcessLoads();
			Simulation.AfterUpdate();
			Coroutines.Resume(Coroutines.Phase.EndOfFrame);
			// Here, scheduled destroys run after the end-of-frame coroutines have resumed. Unity
			// completes delayed destruction before rendering, so in Unity those coroutines no
			// longer see objects destroyed earlier in the same frame.
			ProcessDestroyQueue();
			Input.EndFrame();
		}

		/// <summary>Unloads every scene object that is not kept across loads.</summary>
		internal static void UnloadScene()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parentTransform == null && !go.dontDestroyOnLoad)
					DestroyNow(go);
		}

		internal static void Quit()
		{
			SendToAll("OnApplicationQuit");
		}

		/// <summary>Forgets every object and pending work, as a fresh start of the program.</summary>
		internal static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			objects.Clear();
			destroyQueue.Clear();
			pendingStart.Clear();
			suspendedObjects.Clear();
			wakeSuspended = 0;
			Coroutines.Clear();
			Invokes.Clear();
			Time.Reset();
			Input.Reset();
			Scenes.Reset();
			Simulation.Reset();
		}
	}
}
