// Stand-in for Unity's 2D physics (Rigidbody2D, Collider2D, CircleCollider2D, BoxCollider2D,
// Collision2D, ContactPoint2D), written for this project; not Unity's code. Moving bodies travel in
// short sub-steps, report OnCollisionEnter2D to both sides when they start touching something, and
// are pushed back out of it. There is no gravity and no bounce: scripts set the velocity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		Vector2 currentVelocity;
		[SerializeField] bool m_IsKinematic;

		public Vector2 velocity { get { return currentVelocity; } set { currentVelocity = value; } }
		public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
	}

	public class Collider2D : Behaviour
	{
		internal Vector2 WorldCentre()
		{
			return transform.position;
		}

		internal virtual Shape2D WorldShape()
		{
			return new Shape2D { centre = WorldCentre() };
		}
	}

	public class CircleCollider2D : Collider2D
	{
		[SerializeField] float m_Radius = 0.5f;

		public float radius { get { return m_Radius; } set { m_Radius = value; } }

		internal override Shape2D WorldShape()
		{
			Vector3 s = transform.lossyScale;
			return new Shape2D { centre = WorldCentre(), radius = m_Radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)) };
		}
	}

	public class BoxCollider2D : Collider2D
	{
		[SerializeField] Vector2 m_Size = Vector2.one;

		public Vector2 size { get { return m_Size; } set { m_Size = value; } }

		internal override Shape2D WorldShape()
		{
			Vector3 s = transform.lossyScale;
			return new Shape2D { box = true, centre = WorldCentre(), half = new Vector2(m_Size.x * Math.Abs(s.x), m_Size.y * Math.Abs(s.y)) * 0.5f };
		}
	}

	public struct ContactPoint2D
	{
		public Vector2 point;
		/// <summary>Unit vector from the other collider toward the one receiving the message.</summary>
		public Vector2 normal;
	}

	public class Collision2D
	{
		public Collider2D collider;
		public Transform transform;
		public ContactPoint2D[] contacts;

		internal Collision2D(Collider2D other, Vector2 point, Vector2 normal)
		{
			collider = other;
			transform = other.transform;
			contacts = new[] { new ContactPoint2D { point = point, normal = normal } };
		}
	}

	/// <summary>A collider in world space: a circle, or an axis-aligned box.</summary>
	internal struct Shape2D
	{
		internal bool box;
		internal Vector2 centre, half;
		internal float radius;

		internal float Extent
		{
			get { return box ? Math.Min(half.x, half.y) : radius; }
		}

		/// <summary>How deep a sinks into b (negative: the gap), with the normal from b toward a and a point on b's surface.</summary>
		internal static float Contact(Shape2D a, Shape2D b, out Vector2 normal, out Vector2 point)
		{
			if (!a.box && !b.box)
			{
				Vector2 d = a.centre - b.centre;
				float dist = d.magnitude;
				normal = dist > 1e-6f ? d / dist : Vector2.up;
				point = b.centre + normal * b.radius;
				return a.radius + b.radius - dist;
			}
			if (!a.box)
				return CircleInBox(a, b, out normal, out point);
			if (!b.box)
			{
				float depth = CircleInBox(b, a, out normal, out point);
				normal = -normal;
				point = b.centre + normal * b.radius;
				return depth;
			}
			Vector2 delta = a.centre - b.centre;
			float px = a.half.x + b.half.x - Math.Abs(delta.x), py = a.half.y + b.half.y - Math.Abs(delta.y);
			if (px < py)
			{
				normal = new Vector2(Mathf.Sign(delta.x), 0f);
				float lo = Math.Max(a.centre.y - a.half.y, b.centre.y - b.half.y), hi = Math.Min(a.centre.y + a.half.y, b.centre.y + b.half.y);
				point = new Vector2(b.centre.x + normal.x * b.half.x, (lo + hi) * 0.5f);
				return px;
			}
			normal = new Vector2(0f, Mathf.Sign(delta.y));
			float left = Math.Max(a.centre.x - a.half.x, b.centre.x - b.half.x), right = Math.Min(a.centre.x + a.half.x, b.centre.x + b.half.x);
			point = new Vector2((left + right) * 0.5f, b.centre.y + normal.y * b.half.y);
			return py;
		}

		/// <summary>Circle c against box b: normal from the box toward the circle, point on the box.</summary>
		static float CircleInBox(Shape2D c, Shape2D b, out Vector2 normal, out Vector2 point)
		{
			Vector2 local = c.centre - b.centre;
			Vector2 q = new Vector2(Mathf.Clamp(local.x, -b.half.x, b.half.x), Mathf.Clamp(local.y, -b.half.y, b.half.y));
			Vector2 diff = local - q;
			if (diff.sqrMagnitude > 1e-12f)
			{
				float dist = diff.magnitude;
				normal = diff / dist;
				point = b.centre + q;
				return c.radius - dist;
			}
			float dx = b.half.x - Math.Abs(local.x), dy = b.half.y - Math.Abs(local.y);
			if (dx < dy)
			{
				normal = new Vector2(Mathf.Sign(local.x), 0f);
				point = new Vector2(b.centre.x + normal.x * b.half.x, c.centre.y);
				return c.radius + dx;
			}
			normal = new Vector2(0f, Mathf.Sign(local.y));
			point = new Vector2(c.centre.x, b.centre.y + normal.y * b.half.y);
			return c.radius + dy;
		}
	}

	/// <summary>The 2D step: moves bodies, reports new contacts and pushes bodies out of them.</summary>
	internal static class Physics2DWorld
	{
		static readonly HashSet<Pair<Collider2D>> touching = new HashSet<Pair<Collider2D>>();

		static bool Solid(Collider2D c)
		{
			return Simulation.IsOn(c);
		}

		/// <summary>Pairs closer than this stay in contact, so a body pushed out to the surface is not hit again.</summary>
		static float Skin(Shape2D a, Shape2D b)
		{
			return 0.02f * Math.Min(a.Extent, b.Extent) + 1e-5f;
		}

		internal static void Step()
		{
			List<Collider2D> all = Simulation.Live<Collider2D>();
			foreach (Rigidbody2D body in Simulation.Live<Rigidbody2D>())
			{
				if (!Simulation.IsLive(body) || body.isKinematic)
					continue;
				List<Collider2D> own = new List<Collider2D>();
				float longest = float.PositiveInfinity;
				foreach (Collider2D c in body.gameObject.GetComponents<Collider2D>())
					if (Solid(c))
					{
						own.Add(c);
						longest = Math.Min(longest, c.WorldShape().Extent * 0.25f);
					}
				Vector2 move = body.velocity * Time.fixedDeltaTime;
				int steps = longest > 1e-6f && !float.IsInfinity(longest) ? (int)Math.Min(100000.0, Math.Max(1.0, Math.Ceiling(move.magnitude / longest))) : 1;
				Vector3 stride = new Vector3(move.x / steps, move.y / steps, 0f);
				for (int i = 0; i < steps; i++)
				{
					if (!Simulation.IsLive(body) || body.isKinematic)
						break;
					body.transform.position += stride;
					if (NewContacts(body, own, all))
						break;
				}
			}
			touching.RemoveWhere(p => !Solid(p.a) || !Solid(p.b) || Depth(p.a, p.b) <= -Skin(p.a.WorldShape(), p.b.WorldShape()));
		}

		static float Depth(Collider2D a, Collider2D b)
		{
			Vector2 n, p;
			return Shape2D.Contact(a.WorldShape(), b.WorldShape(), out n, out p);
		}

		/// <summary>
		/// Reports and resolves the deepest pair that starts touching (the one met first; after the
		/// collision the body no longer moves into the others); true when there was one.
		/// </summary>
		static bool NewContacts(Rigidbody2D body, List<Collider2D> own, List<Collider2D> all)
		{
			Collider2D hitA = null, hitB = null;
			float deepest = 0f;
			foreach (Collider2D a in own)
				foreach (Collider2D b in all)
				{
					if (b.owner == body.owner || !Solid(b) || touching.Contains(new Pair<Collider2D>(a, b)))
						continue;
					Vector2 n, p;
					float depth = Shape2D.Contact(a.WorldShape(), b.WorldShape(), out n, out p);
					if (depth > deepest)
					{
						deepest = depth;
						hitA = a;
						hitB = b;
					}
				}
			if (hitA == null)
				return false;
			Vector2 normal, point;
			Shape2D.Contact(hitA.WorldShape(), hitB.WorldShape(), out normal, out point);
			touching.Add(new Pair<Collider2D>(hitA, hitB));
			Vector3 before = body.transform.position;
			hitA.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(hitB, point, normal), SendMessageOptions.DontRequireReceiver);
			if (!hitB.destroyed && !hitB.owner.destroyed)
				hitB.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(hitA, point, -normal), SendMessageOptions.DontRequireReceiver);
			// A script that moved the body itself has placed it; otherwise push it back out.
			if (Simulation.IsLive(body) && Solid(hitA) && Solid(hitB) && body.transform.position == before)
			{
				float depth = Shape2D.Contact(hitA.WorldShape(), hitB.WorldShape(), out normal, out point);
				if (depth > 0f)
					body.transform.position += new Vector3(normal.x * depth, normal.y * depth, 0f);
			}
			return true;
		}

		internal static void Reset()
		{
			touching.Clear();
		}
	}
}
