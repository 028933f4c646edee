// Stand-in for the Unity engine's 2D physics (no engine here): box and circle colliders as axis-aligned
// shapes (a polygon counts as its box), point/area/circle queries, simple rigidbody motion and trigger-enter events.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		internal virtual Vector2 boxSize { get { return Vector2.zero; } }
		internal virtual float circleRadius { get { return -1; } }   // a circle when not negative
		internal bool isCircle { get { return circleRadius >= 0; } }

		internal Vector2 worldCenter
		{
			get
			{
				Vector3 s = transform.lossyScale;
				// The offset is scaled by the lossy scale but not turned. Unity also rotates the
				// offset with the transform, so on a rotated object the collider sits in a
				// different place here.
				return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
			}
		}
		internal float worldRadius
		{
			get { Vector3 s = transform.lossyScale; return circleRadius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); }
		}
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				// Rotation is ignored, so a box keeps its unrotated size. In Unity, the bounds of
				// a turned box grow to enclose it.
				Vector3 size = isCircle ? new Vector3(2 * worldRadius, 2 * worldRadius, 0) : new Vector3(boxSize.x * Mathf.Abs(s.x), boxSize.y * Mathf.Abs(s.y), 0);
				Vector2 c = worldCenter;
				return new Bounds(new Vector3(c.x, c.y, transform.position.z), size);
			}
		}
		internal float area { get { return isCircle ? Mathf.PI * worldRadius * worldRadius : bounds.size.x * bounds.size.y; } }
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

		public bool OverlapPoint(Vector2 point) { return OverlapsCircle(point, 0); }

		internal bool OverlapsCircle(Vector2 center, float radius)
		{
			if (isCircle) return Vector2.Distance(worldCenter, center) <= worldRadius + radius;
			Bounds b = bounds;
			Vector2 closest = new Vector2(Mathf.Clamp(center.x, b.min.x, b.max.x), Mathf.Clamp(center.y, b.min.y, b.max.y));
			return Vector2.Distance(closest, center) <= radius;
		}
		internal bool OverlapsBox(Vector2 min, Vector2 max)
		{
			Bounds b = bounds;
			if (isCircle)
			{
				Vector2 c = worldCenter;
				Vector2 closest = new Vector2(Mathf.Clamp(c.x, min.x, max.x), Mathf.Clamp(c.y, min.y, max.y));
				return Vector2.Distance(closest, c) <= worldRadius;
			}
			return b.min.x <= max.x && b.max.x >= min.x && b.min.y <= max.y && b.max.y >= min.y;
		}
		internal bool Overlaps(Collider2D other)
		{
			if (other.isCircle) return OverlapsCircle(other.worldCenter, other.worldRadius);
			Bounds b = other.bounds;
			return OverlapsBox(b.min, b.max);
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override Vector2 boxSize { get { return size; } }
	}

	// Stand-in: the polygon is not kept, only the size of its box.
	public class PolygonCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override Vector2 boxSize { get { return size; } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override float circleRadius { get { return radius; } }
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		public float gravityScale = 1;
		public float mass = 1;
		public Vector2 velocity;
		internal Vector2 force;   // applied over the next fixed step

		public void AddForce(Vector2 f) { if (!isKinematic) force += f; }
		// Only the push: no turning.
		public void AddForceAtPosition(Vector2 f, Vector2 position) { AddForce(f); }

		protected internal override void CopyFrom(Component source) { velocity = Vector2.zero; force = Vector2.zero; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		/// <summary>
		/// Unity's Physics2D.gravity can be read and set. Here it is private and fixed at the
		/// default.
		/// </summary>
		static readonly Vector2 gravity = new Vector2(0, -9.81f);
		static HashSet<(int, int)> touching = new HashSet<(int, int)>();

		static Collider2D[] Colliders() { return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray(); }

		// Stand-in: the ray is taken at its origin, as the game casts along the camera's view; of the
		// colliders under the point the smallest is hit.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			Collider2D hit = Colliders().Where(c => c.OverlapPoint(origin)).OrderBy(c => c.area).FirstOrDefault();
			return new RaycastHit2D { collider = hit, point = origin };
		}
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) { return Colliders().Where(c => c.OverlapsCircle(point, radius)).ToArray(); }
		public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB)
		{
			Vector2 min = new Vector2(Mathf.Min(pointA.x, pointB.x), Mathf.Min(pointA.y, pointB.y));
			Vector2 max = new Vector2(Mathf.Max(pointA.x, pointB.x), Mathf.Max(pointA.y, pointB.y));
			return Colliders().Where(c => c.OverlapsBox(min, max)).ToArray();
		}

		// Two shapes from their bounds; a circle when its radius is not negative.
		static bool Meet(Bounds a, float ar, Bounds b, float br)
		{
			if (ar >= 0 && br >= 0) return Vector2.Distance(a.center, b.center) <= ar + br;
			if (ar >= 0 || br >= 0)
			{
				Bounds box = ar >= 0 ? b : a; Vector2 c = ar >= 0 ? a.center : b.center; float r = Mathf.Max(ar, br);
				Vector2 closest = new Vector2(Mathf.Clamp(c.x, box.min.x, box.max.x), Mathf.Clamp(c.y, box.min.y, box.max.y));
				return Vector2.Distance(closest, c) <= r;
			}
			return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y;
		}

		// Called by the engine stand-in each fixed step.
		internal static void Simulate(float dt)
		{
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
			{
				if (!body.isKinematic)
				{
					body.velocity += (gravity * body.gravityScale + body.force / body.mass) * dt;
					body.transform.position += (Vector3)(body.velocity * dt);
				}
				body.force = Vector2.zero;
			}
			Collider2D[] all = Colliders();
			// Shapes are taken once a step, then swept along x so only pairs that meet in x are tested.
			var shapes = all.Select(c => (c, c.bounds, c.isCircle ? c.worldRadius : -1f, c.attachedRigidbody)).OrderBy(s => s.bounds.min.x).ToArray();
			var now = new HashSet<(int, int)>();
			var entered = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < shapes.Length; i++)
				for (int j = i + 1; j < shapes.Length && shapes[j].bounds.min.x <= shapes[i].bounds.max.x; j++)
				{
					var (a, ab, ar, abody) = shapes[i];
					var (b, bb, br, bbody) = shapes[j];
					// Unlike Unity, a pair fires here even with no Rigidbody2D on either side.
					// Solid colliders are never pushed apart, and only enter messages are sent:
					// there are no stay, exit or collision callbacks.
					if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !Meet(ab, ar, bb, br)) continue;
					if (abody != null && abody == bbody) continue;
					int ia = a.GetInstanceID(), ib = b.GetInstanceID();
					var key = ia < ib ? (ia, ib) : (ib, ia);
					now.Add(key);
					if (!touching.Contains(key)) entered.Add((a, b));
				}
			touching = now;
			foreach (var (a, b) in entered)
			{
				a.gameObject.SendMessage("OnTriggerEnter2D", b, SendMessageOptions.DontRequireReceiver);
				b.gameObject.SendMessage("OnTriggerEnter2D", a, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
