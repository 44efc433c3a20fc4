// Stand-in for Unity's physics: box colliders, rigidbodies, ray and sphere casts, collision and
// trigger messages, the character controller and particle systems whose particles collide.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Every collider is a box: size times the object's scale, at its transform.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public Bounds bounds
		{
			get
			{
				Vector3 half = Vector3.Scale(size, transform.lossyScale) / 2;
				Quaternion r = transform.rotation;
				Vector3 ax = r * new Vector3(half.x, 0, 0), ay = r * new Vector3(0, half.y, 0), az = r * new Vector3(0, 0, half.z);
				Vector3 extents = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
				return new Bounds(transform.TransformPoint(center), extents * 2);
			}
		}

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.gameObject.rigidbody;
					if (body) { return body; }
				}
				return null;
			}
		}

		public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return Physics.Intersect(this, ray, 0, out hitInfo) && hitInfo.distance <= maxDistance;
		}
	}

	public class CharacterController : Collider
	{
		/// <summary>
		/// Moves by the whole speed, y included, with no gravity and no collision, and always
		/// returns true. Unity's SimpleMove ignores the y speed, applies gravity, collides, and
		/// returns whether the controller is grounded.
		/// </summary>
		public bool SimpleMove(Vector3 speed)
		{
			transform.position += speed * Time.deltaTime;
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1;
		public bool isKinematic;
		public bool useGravity = true;

		public void MovePosition(Vector3 position) { transform.position = position; }
		public void AddForce(Vector3 force) { velocity += force / mass * Time.fixedDeltaTime; }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
		/// <summary>
		/// This is always the collider's transform. Unity gives the hit rigidbody's transform when
		/// there is one.
		/// </summary>
		public Transform transform { get { return collider.transform; } }
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static HashSet<long> touching = new HashSet<long>();

		static List<Collider> EnabledColliders()
		{
			List<Collider> found = new List<Collider>();
			foreach (GameObject go in Engine.ActiveObjects())
			{
				foreach (Collider c in go.GetComponents<Collider>())
				{
					if (c.enabled) { found.Add(c); }
				}
			}
			return found;
		}

		// The slab test of a ray against a collider's box, widened by radius.
		internal static bool Intersect(Collider c, Ray ray, float radius, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Bounds b = c.bounds;
			Vector3 lo = b.min - Vector3.one * radius, hi = b.max + Vector3.one * radius;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = 0;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] min = { lo.x, lo.y, lo.z }, max = { hi.x, hi.y, hi.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < min[i] || o[i] > max[i]) { return false; }
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				if (t1 > t2)
				{
					float swap = t1;
					t1 = t2;
					t2 = swap;
				}
				if (t1 > near)
				{
					near = t1;
					axis = i;
				}
				far = Math.Min(far, t2);
			}
			if (near > far || far < 0) { return false; }
			float distance = Math.Max(near, 0);
			Vector3 normal = Vector3.zero;
			if (axis == 0)
			{
				normal.x = -Math.Sign(d[0]);
			}
			else if (axis == 1)
			{
				normal.y = -Math.Sign(d[1]);
			}
			else
			{
				normal.z = -Math.Sign(d[2]);
			}
			hit.distance = distance;
			hit.point = ray.GetPoint(distance);
			hit.normal = normal;
			hit.collider = c;
			return true;
		}

		static bool Cast(Ray ray, float radius, out RaycastHit hit)
		{
			hit = new RaycastHit();
			bool found = false;
			foreach (Collider c in EnabledColliders())
			{
				RaycastHit candidate;
				if (Intersect(c, ray, radius, out candidate) && (!found || candidate.distance < hit.distance))
				{
					hit = candidate;
					found = true;
				}
			}
			return found;
		}

		/// <summary>
		/// A ray that starts inside a box hits it at distance 0, because Intersect clamps the entry
		/// to 0. Unity's Raycast does not detect colliders that contain its origin.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Cast(ray, 0, out hitInfo); }
		/// <summary>
		/// The sphere is modelled by growing each box by the radius on every axis, so corners reach
		/// farther than a sphere would. A collider the sphere already overlaps at the start is hit
		/// at 0, where Unity's SphereCast misses it.
		/// </summary>
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo) { return Cast(ray, radius, out hitInfo); }

		static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
		}

		/// <summary>One physics step: moves bodies, keeps a moving body out of still colliders,
		/// sends the Enter, Stay and Exit messages, then lets playing particle systems collide.</summary>
		internal static void Step(float dt)
		{
			foreach (Rigidbody body in UnityEngine.Object.FindObjectsOfType<Rigidbody>())
			{
				if (body.isKinematic) { continue; }
				if (body.useGravity) { body.velocity += gravity * dt; }
				ConstantForce force = body.gameObject.constantForce;
				if (force && force.enabled) { body.velocity += force.force / body.mass * dt; }
				body.transform.position += body.velocity * dt;
			}
			List<Collider> colliders = EnabledColliders();
			HashSet<long> now = new HashSet<long>();
			List<KeyValuePair<Collider, Collider>> pairs = new List<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					// A kinematic body touching a static collider or another kinematic body still
					// gets OnCollision messages here. Unity sends such pairs only trigger
					// messages.
					if ((ra == null && rb == null) || ra == rb || !Overlap(a.bounds, b.bounds)) { continue; }
					if (!a.isTrigger && !b.isTrigger)
					{
						if (ra != null && !ra.isKinematic && (rb == null || rb.isKinematic))
						{
							PushOut(ra, a, b);
						}
						else if (rb != null && !rb.isKinematic && (ra == null || ra.isKinematic))
						{
							PushOut(rb, b, a);
						}
					}
					now.Add(Key(a, b));
					pairs.Add(new KeyValuePair<Collider, Collider>(a, b));
				}
			}
			foreach (KeyValuePair<Collider, Collider> pair in pairs)
			{
				Notify(pair.Key, pair.Value, touching.Contains(Key(pair.Key, pair.Value)) ? "Stay" : "Enter");
			}
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					long key = Key(colliders[i], colliders[j]);
					if (touching.Contains(key) && !now.Contains(key)) { Notify(colliders[i], colliders[j], "Exit"); }
				}
			}
			touching = now;
			foreach (ParticleSystem system in UnityEngine.Object.FindObjectsOfType<ParticleSystem>())
			{
				system.Step(dt);
			}
		}

		static long Key(Collider a, Collider b)
		{
			int x = Math.Min(a.GetInstanceID(), b.GetInstanceID()), y = Math.Max(a.GetInstanceID(), b.GetInstanceID());
			return ((long)x << 32) | (uint)y;
		}

		static void Notify(Collider a, Collider b, string phase)
		{
			if (!a || !b) { return; }
			if (a.isTrigger || b.isTrigger)
			{
				a.gameObject.SendMessage("OnTrigger" + phase, b, SendMessageOptions.DontRequireReceiver);
				b.gameObject.SendMessage("OnTrigger" + phase, a, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				// The Collision carries only the other collider, with none of the contacts,
				// relative velocity or rigidbody that Unity's has.
				a.gameObject.SendMessage("OnCollision" + phase, new Collision { collider = b }, SendMessageOptions.DontRequireReceiver);
				b.gameObject.SendMessage("OnCollision" + phase, new Collision { collider = a }, SendMessageOptions.DontRequireReceiver);
			}
		}

		// Moves the body out of the still collider along the axis of least overlap.
		static void PushOut(Rigidbody body, Collider moving, Collider still)
		{
			Bounds m = moving.bounds, s = still.bounds;
			float[] push = { s.max.x - m.min.x, s.max.y - m.min.y, s.max.z - m.min.z, m.max.x - s.min.x, m.max.y - s.min.y, m.max.z - s.min.z };
			int best = 0;
			for (int i = 1; i < 6; i++)
			{
				if (push[i] < push[best]) { best = i; }
			}
			Vector3 direction = Vector3.zero;
			float sign = best < 3 ? 1 : -1;
			if (best % 3 == 0)
			{
				direction.x = sign;
			}
			else if (best % 3 == 1)
			{
				direction.y = sign;
			}
			else
			{
				direction.z = sign;
			}
			body.transform.position += direction * push[best];
			float into = Vector3.Dot(body.velocity, direction);
			if (into < 0)
			{
				body.velocity -= direction * into;
				// Friction of the default material (0.6): the sliding speed loses up to 0.6 of the speed stopped.
				Vector3 slide = body.velocity - direction * Vector3.Dot(body.velocity, direction);
				body.velocity -= slide.normalized * Math.Min(slide.magnitude, -0.6f * into);
			}
		}
	}

	public class ParticleSystem : Component
	{
		public struct CollisionEvent
		{
			public Vector3 intersection;
			public Vector3 normal;
			public Vector3 velocity;
			public Collider collider;
		}

		public float time;
		public float duration = 5;
		public float startLifetime = 5;
		public float emissionRate = 10;
		public float startSpeed = 5;
		public bool isPlaying { get; private set; }
		[NonSerialized] float toEmit;
		[NonSerialized] Dictionary<GameObject, List<CollisionEvent>> events = new Dictionary<GameObject, List<CollisionEvent>>();

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		/// <summary>
		/// Only drops the fraction of a particle still owed to emission, where Unity's Clear
		/// removes the live particles.
		/// </summary>
		public void Clear() { toEmit = 0; }

		public int safeCollisionEventSize
		{
			get
			{
				int size = 0;
				foreach (List<CollisionEvent> list in events.Values)
				{
					size = Math.Max(size, list.Count);
				}
				return size;
			}
		}

		public int GetCollisionEvents(GameObject go, CollisionEvent[] collisionEvents)
		{
			List<CollisionEvent> list;
			if (!events.TryGetValue(go, out list)) { return 0; }
			int count = Math.Min(list.Count, collisionEvents.Length);
			list.CopyTo(0, collisionEvents, 0, count);
			return count;
		}

		// Each particle emitted this step flies along the system's forward; a hit becomes a
		// collision event, and OnParticleCollision goes to the system and to what it hit.
		internal void Step(float dt)
		{
			events = new Dictionary<GameObject, List<CollisionEvent>>();
			if (!isPlaying) { return; }
			time += dt;
			toEmit += emissionRate * dt;
			for (; toEmit >= 1; toEmit--)
			{
				RaycastHit hit;
				if (!Physics.Raycast(new Ray(transform.position, transform.forward), out hit)) { continue; }
				List<CollisionEvent> list;
				if (!events.TryGetValue(hit.collider.gameObject, out list))
				{
					events[hit.collider.gameObject] = list = new List<CollisionEvent>();
				}
				list.Add(new CollisionEvent { intersection = hit.point, normal = hit.normal, velocity = transform.forward * startSpeed, collider = hit.collider });
			}
			foreach (GameObject target in new List<GameObject>(events.Keys))
			{
				gameObject.SendMessage("OnParticleCollision", target, SendMessageOptions.DontRequireReceiver);
				target.SendMessage("OnParticleCollision", gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
