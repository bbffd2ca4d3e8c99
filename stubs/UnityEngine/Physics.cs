// Stand-in for the Unity engine: plain physics. Colliders are world-aligned boxes; raycasts and
// sphere casts test them by layer mask; rigidbodies move by velocity, fall by gravity and rest on
// the colliders below; triggers and collisions are reported on overlap, except for pairs told to ignore each other.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		/// <summary>
		/// Only these three names resolve here and any other gives -1, whereas Unity also knows its
		/// other built-in layers, such as "Water", and any layers named in the project settings.
		/// </summary>
		public static int NameToLayer(string name) { return name == "Default" ? 0 : name == "Ignore Raycast" ? 2 : name == "UI" ? 5 : -1; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Collider thisCollider { get; internal set; }
		public Collider otherCollider { get; internal set; }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public Vector3 relativeVelocity { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;
		internal virtual Vector3 Extents { get { return Vector3.zero; } }
		public Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
		}
		public Bounds bounds
		{
			get
			{
				Vector3 e = Extents;
				var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
				return b;
			}
		}
		internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = default(RaycastHit);
			float d;
			if (!Live || !bounds.IntersectRay(ray, out d) || d < 0f || d > maxDistance) return false;
			hit = Physics.Hit(this, ray, d);
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 Extents { get { return size * 0.5f; } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		/// <summary>
		/// A sphere is tested as the box around it, so a ray through a box corner hits here where
		/// Unity's true sphere would miss.
		/// </summary>
		internal override Vector3 Extents { get { return Vector3.one * radius; } }
	}

	public struct WheelHit
	{
		public Collider collider;
		public Vector3 point, normal;
		public float force;
	}

	public class WheelCollider : Collider
	{
		public float radius = 0.5f;
		public float suspensionDistance = 0.1f;
		/// <summary>
		/// These are never read in this stub; in Unity they drive, brake and steer the wheel.
		/// </summary>
		public float motorTorque, brakeTorque, steerAngle;
		internal override Vector3 Extents { get { return Vector3.one * radius; } }
		public bool isGrounded { get { WheelHit h; return GetGroundHit(out h); } }
		// The ground under the wheel within its radius and suspension.
		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit();
			Rigidbody own = attachedRigidbody;
			Vector3 from = transform.TransformPoint(center);
			var ray = new Ray(from, Vector3.down);
			float reach = radius * transform.lossyScale.y + suspensionDistance + 0.05f;
			foreach (RaycastHit h in Physics.RaycastAll(ray, reach, Physics.DefaultRaycastLayers).OrderBy(h => h.distance))
			{
				if (h.collider.isTrigger || h.collider is WheelCollider || (own != null && h.collider.attachedRigidbody == own)) continue;
				// force is fixed at 1 here, whereas Unity reports the force the suspension
				// actually applies.
				hit = new WheelHit { collider = h.collider, point = h.point, normal = h.normal, force = 1f };
				return true;
			}
			return false;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool useGravity = true;
		public bool isKinematic;
		public float mass = 1f;
		public float drag, angularDrag = 0.05f;
		public Vector3 centerOfMass;
		public bool freezeRotation;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
				case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}
		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }
		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.TransformDirection(force), mode); }
		/// <summary>
		/// Sets the position at once, whereas Unity moves the body during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion r) { transform.rotation = r; }
		public void Sleep() { velocity = Vector3.zero; }
		/// <summary>
		/// Does nothing here, whereas Unity wakes a sleeping body.
		/// </summary>
		public void WakeUp() { }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public const int DefaultRaycastLayers = ~(1 << 2);
		public const int AllLayers = -1;
		static readonly HashSet<Tuple<Collider, Collider>> ignored = new HashSet<Tuple<Collider, Collider>>();
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
		static HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>>();

		internal static IEnumerable<Collider> Colliders(int mask)
		{
			return Engine.Live().Where(g => g.activeInHierarchy && (mask & (1 << g.layer)) != 0).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled);
		}

		internal static RaycastHit Hit(Collider c, Ray ray, float d)
		{
			Bounds b = c.bounds;
			Vector3 p = ray.GetPoint(d), n = Vector3.zero, q = p - b.center;
			float best = float.MaxValue;
			for (int axis = 0; axis < 3; axis++)
			{
				float gap = b.extents[axis] - Mathf.Abs(q[axis]);
				if (gap < best) { best = gap; n = Vector3.zero; n[axis] = Mathf.Sign(q[axis]); }
			}
			return new RaycastHit { point = p, normal = n, distance = d, collider = c };
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<RaycastHit>();
			foreach (Collider c in Colliders(layerMask).ToList())
			{
				float d;
				if (c.bounds.IntersectRay(ray, out d) && d >= 0f && d <= distance) hits.Add(Hit(c, ray, d));
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return RaycastAll(new Ray(origin, direction), distance, layerMask); }

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] all = RaycastAll(ray, distance, layerMask);
			hit = all.FirstOrDefault();
			return all.Length > 0;
		}
		public static bool Raycast(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { RaycastHit h; return Raycast(ray, out h, distance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return Raycast(new Ray(origin, direction), out hit, distance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { RaycastHit h; return Raycast(new Ray(origin, direction), out h, distance, layerMask); }

		// A sphere swept along the ray hits what its boxes, grown by the radius, meet.
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			var ray = new Ray(origin, direction);
			var hits = new List<RaycastHit>();
			foreach (Collider c in Colliders(layerMask).ToList())
			{
				Bounds b = c.bounds;
				b.extents += Vector3.one * radius;
				float d;
				if (b.IntersectRay(ray, out d) && d >= 0f && d <= distance) hits.Add(Hit(c, ray, d));
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
		{
			if (ignore) { ignored.Add(Tuple.Create(a, b)); ignored.Add(Tuple.Create(b, a)); }
			else { ignored.Remove(Tuple.Create(a, b)); ignored.Remove(Tuple.Create(b, a)); }
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			return a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y && a.min.z < b.max.z && a.max.z > b.min.z;
		}

		// One fixed step: bodies move and rest on solid colliders; then collisions and triggers are reported.
		internal static void Step(float dt)
		{
			List<Collider> all = Colliders(AllLayers).ToList();
			var newContacts = new HashSet<Tuple<Collider, Collider>>();
			foreach (Rigidbody body in Engine.Live().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null && !r.isKinematic).ToList())
			{
				if (body.useGravity) body.velocity += gravity * dt;
				if (body.drag > 0f) body.velocity *= Mathf.Clamp01(1f - body.drag * dt);
				body.transform.position += body.velocity * dt;
				List<Collider> mine = all.Where(c => c.attachedRigidbody == body && !c.isTrigger).ToList();
				foreach (Collider c in mine)
					foreach (Collider o in all)
					{
						if (o.isTrigger || o.attachedRigidbody == body || ignored.Contains(Tuple.Create(c, o)) || !c.Live || !o.Live) continue;
						Bounds a = c.bounds, b = o.bounds;
						if (!Overlap(a, b)) continue;
						// Pushed out along the axis of least overlap; the velocity into the surface stops.
						Vector3 push = Vector3.zero;
						float least = float.MaxValue;
						for (int axis = 0; axis < 3; axis++)
						{
							float up = b.max[axis] - a.min[axis], down = a.max[axis] - b.min[axis];
							if (up < least) { least = up; push = Vector3.zero; push[axis] = up; }
							if (down < least) { least = down; push = Vector3.zero; push[axis] = -down; }
						}
						// Only the moving body is pushed out and slowed, and mass plays no part,
						// unlike Unity, where two colliding dynamic bodies both respond according
						// to their masses.
						body.transform.position += push;
						Vector3 n = push.normalized;
						float into = Vector3.Dot(body.velocity, n);
						Vector3 relative = body.velocity - (o.attachedRigidbody != null ? o.attachedRigidbody.velocity : Vector3.zero);
						if (into < 0f) body.velocity -= n * into;
						var key = Tuple.Create(c, o);
						newContacts.Add(key);
						// Only OnCollisionEnter is sent; Unity also sends OnCollisionStay and
						// OnCollisionExit, which never arrive in this stub.
						if (!contacts.Contains(key) && !(c is WheelCollider))
						{
							var point = new ContactPoint { point = a.center - Vector3.Scale(n, a.extents), normal = n, thisCollider = c, otherCollider = o };
							c.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = o, relativeVelocity = relative, contacts = new[] { point } }, SendMessageOptions.DontRequireReceiver);
							var back = new ContactPoint { point = point.point, normal = -n, thisCollider = o, otherCollider = c };
							o.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = c, relativeVelocity = -relative, contacts = new[] { back } }, SendMessageOptions.DontRequireReceiver);
						}
					}
			}
			contacts = newContacts;

			var now = new HashSet<Tuple<Collider, Collider>>();
			all = Colliders(AllLayers).ToList();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (!(a.isTrigger || b.isTrigger) || (a.attachedRigidbody == null && b.attachedRigidbody == null) || a.attachedRigidbody == b.attachedRigidbody && a.attachedRigidbody != null || ignored.Contains(Tuple.Create(a, b))) continue;
					if (Overlap(a.bounds, b.bounds)) now.Add(Tuple.Create(a, b));
				}
			// OnTriggerStay is never sent here, though Unity sends it on each physics step while a
			// trigger keeps overlapping.
			foreach (var pair in now.Where(p => !touching.Contains(p)).ToList()) Report("OnTriggerEnter", pair);
			foreach (var pair in touching.Where(p => !now.Contains(p)).ToList()) Report("OnTriggerExit", pair);
			touching = now;
		}

		static void Report(string message, Tuple<Collider, Collider> pair)
		{
			if (!pair.Item1.destroyed && pair.Item1.gameObject.activeInHierarchy && !pair.Item2.destroyed) pair.Item1.gameObject.SendMessage(message, pair.Item2, SendMessageOptions.DontRequireReceiver);
			if (!pair.Item2.destroyed && pair.Item2.gameObject.activeInHierarchy && !pair.Item1.destroyed) pair.Item2.gameObject.SendMessage(message, pair.Item1, SendMessageOptions.DontRequireReceiver);
		}

		internal static void Reset() { ignored.Clear(); touching.Clear(); contacts.Clear(); }
	}
}
