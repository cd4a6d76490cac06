// Stand-in for Unity's 3D physics (Rigidbody, Collider and its shapes, CharacterController,
// triggers, Physics.OverlapSphere and Physics.Raycast), written for this project; not Unity's code.
// Bodies move by their velocity; triggers report OnTriggerEnter/OnTriggerExit; solid colliders do
// not push each other. Boxes are axis-aligned and capsules vertical.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Impulse = 1 }

	public enum CollisionFlags { None = 0 }

	public class Rigidbody : Component
	{
		Vector3 currentVelocity;
		[SerializeField] bool m_UseGravity = true;

		public Vector3 velocity { get { return currentVelocity; } set { currentVelocity = value; } }
		/// <summary>Kept for scripts; no gravity is simulated.</summary>
		public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }

		/// <summary>An impulse on a body of mass 1.</summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			currentVelocity += force;
		}

		/// <summary>
		/// The position is set at once here; in Unity, MovePosition moves a kinematic body at the
		/// next physics step.
		/// </summary>
		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}
	}

	public class Collider : Behaviour
	{
		[SerializeField] bool m_IsTrigger;

		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

		internal virtual Shape3D WorldShape()
		{
			return new Shape3D { centre = transform.position };
		}

		internal static float MaxAbs(Vector3 s)
		{
			return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
		}

		/// <summary>A vertical capsule with the given local centre, radius and height.</summary>
		internal Shape3D Capsule(Vector3 centre, float radius, float height)
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z));
			float halfHeight = Math.Max(height * Math.Abs(s.y) * 0.5f, r);
			return new Shape3D { kind = Shape3D.Kind.Capsule, centre = transform.TransformPoint(centre), radius = r, segment = halfHeight - r, half = new Vector3(r, halfHeight, r) };
		}
	}

	public class SphereCollider : Collider
	{
		[SerializeField] float m_Radius = 0.5f;

		public float radius { get { return m_Radius; } set { m_Radius = value; } }

		internal override Shape3D WorldShape()
		{
			float r = m_Radius * MaxAbs(transform.lossyScale);
			return new Shape3D { centre = transform.position, radius = r, half = new Vector3(r, r, r) };
		}
	}

	public class BoxCollider : Collider
	{
		[SerializeField] Vector3 m_Center;
		[SerializeField] Vector3 m_Size = Vector3.one;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }

		internal override Shape3D WorldShape()
		{
			Vector3 s = transform.lossyScale;
			Vector3 half = new Vector3(Math.Abs(m_Size.x * s.x), Math.Abs(m_Size.y * s.y), Math.Abs(m_Size.z * s.z)) * 0.5f;
			return new Shape3D { kind = Shape3D.Kind.Box, centre = transform.TransformPoint(m_Center), half = half };
		}
	}

	public class CapsuleCollider : Collider
	{
		[SerializeField] Vector3 m_Center;
		[SerializeField] float m_Radius = 0.5f;
		[SerializeField] float m_Height = 2f;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }

		internal override Shape3D WorldShape()
		{
			return Capsule(m_Center, m_Radius, m_Height);
		}
	}

	public class CharacterController : Collider
	{
		[SerializeField] Vector3 m_Center;
		[SerializeField] float m_Radius = 0.5f;
		[SerializeField] float m_Height = 2f;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }

		/// <summary>
		/// The motion is applied in full here and the result is always None, whereas Unity's Move
		/// stops or slides at colliders, uses the step offset and slope limit, and returns flags
		/// for the sides it touched.
		/// </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			transform.position += motion;
			return CollisionFlags.None;
		}

		internal override Shape3D WorldShape()
		{
			return Capsule(m_Center, m_Radius, m_Height);
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;

		public Transform transform
		{
			get { return collider != null ? collider.transform : null; }
		}
	}

	/// <summary>
	/// A collider in world space: a sphere (a capsule whose segment is 0), a vertical capsule
	/// (the segment is the half-length of its axis) or an axis-aligned box (half extents).
	/// </summary>
	internal struct Shape3D
	{
		internal enum Kind { Sphere, Capsule, Box }

		internal Kind kind;
		internal Vector3 centre, half;
		internal float radius, segment;

		internal static bool Overlap(Shape3D a, Shape3D b)
		{
			if (a.kind == Kind.Box || b.kind == Kind.Box)
			{
				if (a.kind == Kind.Sphere)
					return SphereBox(a, b);
				if (b.kind == Kind.Sphere)
					return SphereBox(b, a);
				Vector3 d = a.centre - b.centre;
				return Math.Abs(d.x) <= a.half.x + b.half.x && Math.Abs(d.y) <= a.half.y + b.half.y && Math.Abs(d.z) <= a.half.z + b.half.z;
			}
			// Two vertical segments: horizontal distance and the vertical gap between them.
			float dx = a.centre.x - b.centre.x, dz = a.centre.z - b.centre.z;
			float gap = Math.Max(0f, Math.Abs(a.centre.y - b.centre.y) - a.segment - b.segment);
			float r = a.radius + b.radius;
			return dx * dx + dz * dz + gap * gap <= r * r;
		}

		static bool SphereBox(Shape3D s, Shape3D b)
		{
			Vector3 d = s.centre - b.centre;
			Vector3 outside = new Vector3(Math.Max(0f, Math.Abs(d.x) - b.half.x), Math.Max(0f, Math.Abs(d.y) - b.half.y), Math.Max(0f, Math.Abs(d.z) - b.half.z));
			return outside.sqrMagnitude <= s.radius * s.radius;
		}

		/// <summary>Where a ray from outside first enters the shape; a ray that starts inside does not hit.</summary>
		internal bool Raycast(Vector3 origin, Vector3 dir, out float distance)
		{
			distance = float.PositiveInfinity;
			if (kind == Kind.Box)
				return RayBox(origin, dir, out distance);
			Vector3 axisPoint = new Vector3(centre.x, Mathf.Clamp(origin.y, centre.y - segment, centre.y + segment), centre.z);
			if ((origin - axisPoint).sqrMagnitude < radius * radius)
				return false;
			Vector3 top = centre + new Vector3(0f, segment, 0f), bottom = centre - new Vector3(0f, segment, 0f);
			float t;
			if (RaySphere(origin, dir, top, out t) && t < distance)
				distance = t;
			if (segment > 0f && RaySphere(origin, dir, bottom, out t) && t < distance)
				distance = t;
			float a = dir.x * dir.x + dir.z * dir.z;
			if (segment > 0f && a > 1e-12f)
			{
				float ox = origin.x - centre.x, oz = origin.z - centre.z;
				float b = ox * dir.x + oz * dir.z, c = ox * ox + oz * oz - radius * radius, disc = b * b - a * c;
				if (disc >= 0f)
				{
					t = (-b - (float)Math.Sqrt(disc)) / a;
					float y = origin.y + dir.y * t;
					if (t >= 0f && t < distance && y >= bottom.y && y <= top.y)
						distance = t;
				}
			}
			return !float.IsInfinity(distance);
		}

		bool RaySphere(Vector3 origin, Vector3 dir, Vector3 c, out float t)
		{
			Vector3 oc = origin - c;
			float b = Vector3.Dot(oc, dir), disc = b * b - (oc.sqrMagnitude - radius * radius);
			t = disc >= 0f ? -b - (float)Math.Sqrt(disc) : -1f;
			return t >= 0f;
		}

		bool RayBox(Vector3 origin, Vector3 dir, out float distance)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			distance = 0f;
			for (int axis = 0; axis < 3; axis++)
			{
				float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
				float d = axis == 0 ? dir.x : axis == 1 ? dir.y : dir.z;
				float c = axis == 0 ? centre.x : axis == 1 ? centre.y : centre.z;
				float h = axis == 0 ? half.x : axis == 1 ? half.y : half.z;
				if (Math.Abs(d) < 1e-9f)
				{
					if (o < c - h || o > c + h)
						return false;
					continue;
				}
				float t1 = (c - h - o) / d, t2 = (c + h - o) / d;
				if (t1 > t2)
				{
					float swap = t1;
					t1 = t2;
					t2 = swap;
				}
				if (t1 > near)
					near = t1;
				far = Math.Min(far, t2);
			}
			distance = near;
			return near <= far && near >= 0f;
		}
	}

	public static class Physics
	{
		internal const int AllLayers = -1;
		internal const int DefaultRaycastLayers = ~(1 << 2);
		static readonly HashSet<Pair<Collider>> overlapping = new HashSet<Pair<Collider>>();

		static List<Collider> Enabled(int layerMask)
		{
			List<Collider> list = new List<Collider>();
			foreach (Collider c in Simulation.Live<Collider>())
				if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0)
					list.Add(c);
			return list;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			Shape3D sphere = new Shape3D { centre = position, radius = radius, half = new Vector3(radius, radius, radius) };
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Enabled(layerMask))
				if (Shape3D.Overlap(sphere, c.WorldShape()))
					found.Add(c);
			return found.ToArray();
		}

		/// <summary>The nearest collider the ray enters within maxDistance ("Ignore Raycast" aside).</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir.sqrMagnitude == 0f)
				return false;
			bool found = false;
			foreach (Collider c in Enabled(DefaultRaycastLayers))
			{
				float distance;
				if (c.WorldShape().Raycast(origin, dir, out distance) && distance <= maxDistance && (!found || distance < hitInfo.distance))
				{
					found = true;
					hitInfo = new RaycastHit { point = origin + dir * distance, distance = distance, collider = c };
				}
			}
			return found;
		}

		static bool Moves(GameObject go)
		{
			GameObject root = go.transform.root.gameObject;
			return go.GetComponent<Rigidbody>() != null || go.GetComponent<CharacterController>() != null
				|| root.GetComponent<Rigidbody>() != null || root.GetComponent<CharacterController>() != null;
		}

		/// <summary>Moves the bodies, then reports triggers that start or stop overlapping.</summary>
		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			foreach (Rigidbody body in Simulation.Live<Rigidbody>())
				if (Simulation.IsLive(body))
					body.transform.position += body.velocity * dt;
			List<Collider> colliders = Enabled(AllLayers);
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (!Simulation.IsOn(a) || !Simulation.IsOn(b) || (!a.isTrigger && !b.isTrigger) || a.transform.root == b.transform.root || !Moves(a.gameObject) && !Moves(b.gameObject))
						continue;
					Pair<Collider> pair = new Pair<Collider>(a, b);
					bool now = Shape3D.Overlap(a.WorldShape(), b.WorldShape());
					if (now == overlapping.Contains(pair))
						continue;
					// Only the frame in which overlap starts or stops sends a message here; Unity
					// also sends OnTriggerStay on each physics step while the two colliders keep
					// overlapping.
					string message = now ? "OnTriggerEnter" : "OnTriggerExit";
					if (now)
						overlapping.Add(pair);
					else
						overlapping.Remove(pair);
					a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
					if (Simulation.IsLive(b))
						b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
				}
			// A collider that was disabled or destroyed while inside is simply forgotten.
			overlapping.RemoveWhere(p => !Simulation.IsOn(p.a) || !Simulation.IsOn(p.b));
		}

		internal static void Reset()
		{
			overlapping.Clear();
		}
	}
}
