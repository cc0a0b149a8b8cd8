// Stand-in for the engine 2D physics (UnityEngine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

		public Bounds bounds
		{
			get
			{
				Shape2D s = Shape();
				Vector3 c = s == null ? transform.position : new Vector3((s.min.x + s.max.x) / 2, (s.min.y + s.max.y) / 2, transform.position.z);
				return new Bounds { center = c, extents = s == null ? default : new Vector3((s.max.x - s.min.x) / 2, (s.max.y - s.min.y) / 2, 0) };
			}
		}

		public bool IsTouchingLayers(int layerMask) => Physics2D.Touching(this, layerMask);
		public bool OverlapPoint(Vector2 point) => enabled && gameObject.activeInHierarchy && (Shape()?.Inside(point) ?? false);

		// The world shape: the transform applied to the local shape plus offset; null when there is none.
		internal virtual Shape2D Shape() => null;
		internal Shape2D Poly(Vector2[] local) => local == null || local.Length < 2 ? null : new Shape2D(this, Array.ConvertAll(local, v => (Vector2)transform.TransformPoint(v + offset)), default, 0);
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1, 1);

		internal override Shape2D Shape() => Poly(Corners(size));
		internal static Vector2[] Corners(Vector2 s) => new[] { new Vector2(-s.x, -s.y) / 2, new Vector2(s.x, -s.y) / 2, s / 2, new Vector2(-s.x, s.y) / 2 };
	}

	public sealed class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		internal override Shape2D Shape()
		{
			Vector3 s = transform.lossyScale;
			return new Shape2D(this, null, transform.TransformPoint(offset), radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)));
		}
	}

	public sealed class PolygonCollider2D : Collider2D
	{
		public Vector2[] points { get; set; } = new Vector2[0];

		internal override Shape2D Shape() => Poly(points);
	}

	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float mass { get; set; } = 1f;

		public Vector2 position
		{
			get => transform.position;
			set => transform.position = new Vector3(value.x, value.y, transform.position.z);
		}

		public bool IsTouchingLayers(int layerMask) => Array.Exists(Object.FindObjectsOfType<Collider2D>(), c => ReferenceEquals(c.attachedRigidbody, this) && Physics2D.Touching(c, layerMask));
	}

	public struct ContactPoint2D
	{
		internal ContactPoint2D(Vector2 point) => this.point = point;
		public Vector2 point { get; }
	}

	public class Collision2D
	{
		internal Collision2D(Rigidbody2D body, Vector2 point) => (rigidbody, contacts) = (body, new[] { new ContactPoint2D(point) });

		public Rigidbody2D rigidbody { get; }
		public ContactPoint2D[] contacts { get; }
	}

	public struct RaycastHit2D
	{
		internal RaycastHit2D(Collider2D c, Vector2 p, Vector2 n, float d, float max)
		{
			(collider, rigidbody, point, normal, distance) = (c, c.attachedRigidbody, p, n, d);
			fraction = max > 0 && !float.IsInfinity(max) ? d / max : 0;
		}

		public Vector2 point { get; }
		public Vector2 normal { get; }
		public float distance { get; }
		public float fraction { get; }
		public Collider2D collider { get; }
		public Rigidbody2D rigidbody { get; }
	}

	// A collider's world shape: a polygon (p) or, when p is null, a circle (c, r); with its AABB.
	internal sealed class Shape2D
	{
		public readonly Collider2D col;
		public Rigidbody2D body;
		public readonly Vector2[] p;
		public readonly Vector2 c, min, max;
		public readonly float r;

		public Shape2D(Collider2D col, Vector2[] p, Vector2 c, float r)
		{
			(this.col, this.p, this.c, this.r) = (col, p, c, r);
			min = max = p?[0] ?? c;
			foreach (Vector2 v in p ?? new[] { c - new Vector2(r, r), c + new Vector2(r, r) })
			{
				(min, max) = (Vector2.Min(min, v), Vector2.Max(max, v));
			}
		}

		public Shape2D Moved(Vector2 d) => new Shape2D(col, p == null ? null : Array.ConvertAll(p, v => v + d), c + d, r);

		public bool Inside(Vector2 v)
		{
			if (p == null)
			{
				return Vector2.Dot(v - c, v - c) <= r * r;
			}
			bool inside = false;
			for (int i = 0, j = p.Length - 1; i < p.Length; j = i++)
			{
				if ((p[i].y > v.y) != (p[j].y > v.y) && v.x < p[j].x + (v.y - p[j].y) / (p[i].y - p[j].y) * (p[i].x - p[j].x))
				{
					inside = !inside;
				}
			}
			return inside;
		}

		// The point of the shape closest to v (v itself when inside).
		public Vector2 Closest(Vector2 v)
		{
			if (Inside(v))
			{
				return v;
			}
			if (p == null)
			{
				return c + (v - c) / (v - c).magnitude * r;
			}
			Vector2 best = p[0];
			for (int i = 0, j = p.Length - 1; i < p.Length; j = i++)
			{
				Vector2 e = p[i] - p[j];
				float ee = Vector2.Dot(e, e);
				Vector2 q = ee > 0 ? p[j] + e * Math.Clamp(Vector2.Dot(v - p[j], e) / ee, 0, 1) : p[j];
				if (Vector2.Dot(v - q, v - q) < Vector2.Dot(v - best, v - best))
				{
					best = q;
				}
			}
			return best;
		}

		static float Cross(Vector2 a, Vector2 b) => a.x * b.y - a.y * b.x;

		// Do the shapes overlap? point is then a point in the overlap.
		public bool Overlaps(Shape2D o, out Vector2 point)
		{
			point = default;
			if (min.x > o.max.x || o.min.x > max.x || min.y > o.max.y || o.min.y > max.y)
			{
				return false;
			}
			if (p == null && o.p == null)
			{
				Vector2 d = o.c - c;
				float len = d.magnitude;
				Vector2 n = len > 0 ? d / len : new Vector2(1, 0);
				point = (c + n * r + o.c - n * o.r) / 2;
				return len <= r + o.r;
			}
			if (p == null || o.p == null)
			{
				Shape2D circle = p == null ? this : o, poly = p == null ? o : this;
				point = poly.Closest(circle.c);
				return circle.Inside(point);
			}
			for (int i = 0, j = p.Length - 1; i < p.Length; j = i++)
			{
				for (int k = 0, l = o.p.Length - 1; k < o.p.Length; l = k++)
				{
					Vector2 d1 = p[i] - p[j], d2 = o.p[k] - o.p[l], w = o.p[l] - p[j];
					float den = Cross(d1, d2), t = Cross(w, d2) / den, u = Cross(w, d1) / den;
					if (den != 0 && t >= 0 && t <= 1 && u >= 0 && u <= 1)
					{
						point = p[j] + d1 * t;
						return true;
					}
				}
			}
			point = o.Inside(p[0]) ? p[0] : o.p[0];
			return o.Inside(p[0]) || Inside(o.p[0]);
		}

		// First entry of the ray o + d*t (d unit or zero, 0 <= t <= max) into the shape.
		public bool Ray(Vector2 o, Vector2 d, float max, out float t, out Vector2 n)
		{
			(t, n) = Inside(o) ? (0, d * -1) : (float.MaxValue, default(Vector2));
			if (t == 0)
			{
				return true;
			}
			if (p == null)
			{
				Vector2 m = o - c;
				float b = Vector2.Dot(m, d), disc = b * b - Vector2.Dot(m, m) + r * r;
				if (disc < 0 || Vector2.Dot(d, d) == 0)
				{
					return false;
				}
				t = -b - (float)Math.Sqrt(disc);
				n = (o + d * t - c) / r;
				return t >= 0 && t <= max;
			}
			bool found = false;
			for (int i = 0, j = p.Length - 1; i < p.Length; j = i++)
			{
				Vector2 e = p[i] - p[j], w = p[j] - o;
				float den = Cross(d, e), tt = Cross(w, e) / den, s = Cross(w, d) / den;
				if (den != 0 && tt >= 0 && tt <= max && s >= 0 && s <= 1 && tt < t)
				{
					found = true;
					t = tt;
					n = new Vector2(e.y, -e.x) / (den > 0 ? -e.magnitude : e.magnitude);
				}
			}
			return found;
		}
	}

	public static class Physics2D
	{
		static int[] ignoredLayers = new int[32];
		static HashSet<Pair> ignoredPairs = new HashSet<Pair>();
		static Dictionary<Pair, Contact> contacts = new Dictionary<Pair, Contact>();

		readonly struct Pair : IEquatable<Pair>
		{
			public readonly Collider2D a, b;
			public Pair(Collider2D a, Collider2D b) => (this.a, this.b) = (a, b);

			public bool Equals(Pair o) => ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b) || ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a);
			public override int GetHashCode() => RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
		}

		// A touching pair as of the last step: trigger or collision, both bodies, a point of the overlap.
		record struct Contact(bool trigger, Rigidbody2D ra, Rigidbody2D rb, Vector2 point);

		internal static void ResetState()
		{
			ignoredLayers = new int[32];
			ignoredPairs.Clear();
			contacts.Clear();
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) => SetLayers(ignoredLayers, layer1, layer2, ignore);
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) => (ignoredLayers[layer1] & 1 << layer2) != 0;
		internal static void SetLayers(int[] table, int a, int b, bool ignore)
		{
			table[a] = ignore ? table[a] | 1 << b : table[a] & ~(1 << b);
			table[b] = ignore ? table[b] | 1 << a : table[b] & ~(1 << a);
		}

		public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2) => ignoredPairs.Contains(new Pair(collider1, collider2));

		static bool Collide(Collider2D a, Collider2D b) => !GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer) && !GetIgnoreCollision(a, b);

		// World shapes of the enabled colliders on active objects whose layer is in mask.
		static List<Shape2D> Live(int mask)
		{
			var list = new List<Shape2D>();
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
			{
				Shape2D s = c.enabled && c.gameObject.activeInHierarchy && (mask & 1 << c.gameObject.layer) != 0 ? c.Shape() : null;
				if (s != null)
				{
					s.body = c.attachedRigidbody;
					list.Add(s);
				}
			}
			return list;
		}

		// Does c overlap another collider in mask (not of its own body) that it may collide with?
		internal static bool Touching(Collider2D c, int mask)
		{
			// The overlap is tested against the colliders' shapes at the time of the call, whereas
			// Unity answers IsTouchingLayers from the contacts of the last physics step.
			Shape2D s = c.enabled && c.gameObject.activeInHierarchy ? c.Shape() : null;
			Rigidbody2D body = c.attachedRigidbody;
			return s != null && Live(mask).Exists(o => !ReferenceEquals(o.col, c) && (body == null || !ReferenceEquals(o.body, body)) && Collide(c, o.col) && s.Overlaps(o, out _));
		}

		// One physics step: move the bodies, find the touching pairs, send enter/stay/exit messages.
		internal static void Simulate(float dt)
		{
			foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>())
			{
				// Bodies only move by their velocity, so this stub has no gravity and never pushes
				// overlapping colliders apart. In Unity a dynamic body falls under gravity and its
				// collisions are resolved.
				rb.position = rb.velocity == Vector2.zero ? rb.position : rb.position + rb.velocity * dt;
			}
			List<Shape2D> all = Live(~0);
			var now = new Dictionary<Pair, Contact>();
			for (int i = 0; i < all.Count; i++)
			{
				for (int j = i + 1; j < all.Count; j++)
				{
					Shape2D a = all[i], b = all[j];
					if ((a.body != null || b.body != null) && !ReferenceEquals(a.body, b.body) && Collide(a.col, b.col) && a.Overlaps(b, out Vector2 point))
					{
						now[new Pair(a.col, b.col)] = new Contact(a.col.isTrigger || b.col.isTrigger, a.body, b.body, point);
					}
				}
			}
			Dictionary<Pair, Contact> old = contacts;
			contacts = now;
			foreach (KeyValuePair<Pair, Contact> kv in old)
			{
				if (kv.Value.trigger && !(now.TryGetValue(kv.Key, out Contact c) && c.trigger))
				{
					Send("OnTriggerExit2D", kv.Key, kv.Value);
				}
			}
			foreach (KeyValuePair<Pair, Contact> kv in now)
			{
				bool had = old.TryGetValue(kv.Key, out Contact c) && c.trigger == kv.Value.trigger;
				if (kv.Value.trigger)
				{
					Send(had ? "OnTriggerStay2D" : "OnTriggerEnter2D", kv.Key, kv.Value);
				}
				else if (!had)
				{
					// A collision sends only OnCollisionEnter2D here. Unity also sends
					// OnCollisionStay2D while the contact lasts and OnCollisionExit2D when it
					// ends.
					Send("OnCollisionEnter2D", kv.Key, kv.Value);
				}
			}
		}

		static void Send(string msg, Pair p, Contact c)
		{
			bool coll = msg == "OnCollisionEnter2D";
			Deliver(msg, p.a, c.ra, coll ? new Collision2D(c.rb, c.point) : p.b);
			Deliver(msg, p.b, c.rb, coll ? new Collision2D(c.ra, c.point) : p.a);
		}

		// To the collider's object and, if different, its body's object; skips destroyed or inactive receivers.
		static void Deliver(string msg, Collider2D self, Rigidbody2D body, object arg)
		{
			GameObject own = self != null ? self.gameObject : null;
			if (own != null && own.activeInHierarchy)
			{
				own.SendMessageToComponents(msg, arg);
			}
			if (body != null && !ReferenceEquals(body.gameObject, own) && body.gameObject.activeInHierarchy)
			{
				body.gameObject.SendMessageToComponents(msg, arg);
			}
		}

		static Vector2 Unit(Vector2 d) => d.x == 0 && d.y == 0 ? d : d / d.magnitude;

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			var hits = new List<RaycastHit2D>();
			direction = Unit(direction);
			foreach (Shape2D s in Live(layerMask))
			{
				if (s.Ray(origin, direction, distance, out float t, out Vector2 n))
				{
					hits.Add(new RaycastHit2D(s.col, origin + direction * t, n, t, distance));
				}
			}
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits.ToArray();
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => RaycastAll(origin, direction, distance, layerMask) is { Length: > 0 } h ? h[0] : default;

		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) => Raycast(start, end - start, (end - start).magnitude, layerMask);

		public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
		{
			float a = angle * (float)Math.PI / 180, cos = (float)Math.Cos(a), sin = (float)Math.Sin(a);
			Vector2[] p = Array.ConvertAll(BoxCollider2D.Corners(size), v => origin + new Vector2(v.x * cos - v.y * sin, v.x * sin + v.y * cos));
			return Cast(new Shape2D(null, p, default, 0), origin, Math.Min(Math.Abs(size.x), Math.Abs(size.y)) / 2, direction, distance, layerMask);
		}

		public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask) => Cast(new Shape2D(null, null, origin, radius), origin, radius, direction, distance, layerMask);

		// Sweeps the shape along direction in steps under its half-size, then bisects to the first touch.
		static RaycastHit2D Cast(Shape2D shape, Vector2 origin, float half, Vector2 direction, float distance, int layerMask)
		{
			direction = Unit(direction);
			float max = direction.x == 0 && direction.y == 0 ? 0 : Math.Min(distance, 1e5f);
			// The cast is found by stepping the shape at most a quarter of its smaller size at a
			// time, for at most 1e5 units, and then bisecting 16 times. The hit distance is
			// therefore approximate, while Unity computes the cast exactly.
			int steps = Math.Min((int)Math.Ceiling(max / Math.Max(half * 0.5f, 1e-3f)), 100000);
			List<Shape2D> all = Live(layerMask);
			for (int i = 0; i <= steps; i++)
			{
				float t = steps == 0 ? 0 : max * i / steps, best = float.MaxValue;
				Shape2D hit = null;
				foreach (Shape2D s in all)
				{
					if (!shape.Moved(direction * t).Overlaps(s, out _))
					{
						continue;
					}
					float lo = i == 0 ? 0 : max * (i - 1) / steps, hi = t;
					for (int k = 0; k < 16 && i > 0; k++)
					{
						float mid = (lo + hi) / 2;
						(lo, hi) = shape.Moved(direction * mid).Overlaps(s, out _) ? (lo, mid) : (mid, hi);
					}
					(best, hit) = hi < best ? (hi, s) : (best, hit);
				}
				if (hit != null)
				{
					Vector2 centre = origin + direction * best, point = hit.Closest(centre);
					Vector2 n = best == 0 || point == centre ? direction * -1 : Unit(centre - point);
					return new RaycastHit2D(hit.col, point, n, best, distance);
				}
			}
			return default;
		}

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) => Live(layerMask).Find(s => new Shape2D(null, null, point, radius).Overlaps(s, out _))?.col;
	}
}
