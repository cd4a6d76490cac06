// Stand-in for the parts of Unity's player loop that are not scripts: the 2D and 3D physics steps,
// animation playback and renderer visibility. Written for this project; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Simulation
	{
		/// <summary>Once per fixed step, after the FixedUpdate messages.</summary>
		internal static void FixedStep()
		{
			Physics2DWorld.Step();
			Physics.Step();
		}

		/// <summary>Once per frame, after Update, coroutines, Invoke, LateUpdate and scene loads.</summary>
		internal static void AfterUpdate()
		{
			ClipPlayer.AdvanceAll();
			Renderer.UpdateVisibility();
		}

		/// <summary>Forgets contacts, trigger overlaps, visibility and playing clips, as a fresh program start.</summary>
		internal static void Reset()
		{
			ClipPlayer.Reset();
			Physics2DWorld.Reset();
			Physics.Reset();
			Renderer.ResetVisibility();
		}

		/// <summary>Not destroyed, not part of a template, and active in the hierarchy.</summary>
		internal static bool IsLive(GameObject go)
		{
			return !ReferenceEquals(go, null) && !go.destroyed && !go.transform.root.gameObject.isTemplate && go.activeInHierarchy;
		}

		internal static bool IsLive(Component c)
		{
			return !ReferenceEquals(c, null) && !c.destroyed && IsLive(c.owner);
		}

		/// <summary>An enabled behaviour on a live object.</summary>
		internal static bool IsOn(Behaviour b)
		{
			return IsLive(b) && b.enabled;
		}

		/// <summary>Every component of a type on the live objects.</summary>
		internal static List<T> Live<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (GameObject go in Engine.objects)
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T t && !c.destroyed)
							list.Add(t);
			return list;
		}
	}

	/// <summary>An unordered pair of objects, for contact and overlap bookkeeping.</summary>
	internal struct Pair<T> where T : class
	{
		internal readonly T a, b;

		internal Pair(T a, T b)
		{
			this.a = a;
			this.b = b;
		}

		public override bool Equals(object obj)
		{
			if (!(obj is Pair<T> p))
				return false;
			return ReferenceEquals(a, p.a) && ReferenceEquals(b, p.b) || ReferenceEquals(a, p.b) && ReferenceEquals(b, p.a);
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(b);
		}
	}
}
