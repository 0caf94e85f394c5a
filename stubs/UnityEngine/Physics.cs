// Stand-in for the engine's physics: box and sphere colliders as world boxes and spheres (rotation
// ignored), ray casts, sphere overlaps, rigidbodies that integrate velocity, gravity and forces, and
// the enter messages when two colliders start to overlap.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Shape gives each collider a world box or sphere, and the ray, overlap and Step code work
	/// only from that output, with a radius of -1 marking a box.
	/// </summary>
	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;

		// The world box of a box collider, or the world sphere of a sphere collider (radius >= 0).
		internal virtual void Shape(out Vector3 min, out Vector3 max, out float radius) { min = max = transform.position; radius = 0; }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for(Transform t = transform; t != null; t = t.parent)
					if(t.GetComponent<Rigidbody>())
						return t.GetComponent<Rigidbody>();
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override void Shape(out Vector3 min, out Vector3 max, out float radius)
		{
			Vector3 c = transform.TransformPoint(center);
			Vector3 s = Vector3.Scale(transform.lossyScale, size) / 2;
			Vector3 h = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
			min = c - h;
			max = c + h;
			radius = -1;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override void Shape(out Vector3 min, out Vector3 max, out float r)
		{
			Vector3 s = transform.lossyScale;
			min = max = transform.TransformPoint(center);
			r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool useGravity = true;
		public bool isKinematic;
		public float mass = 1;
		internal Vector3 force, torque;

		public void AddForce(Vector3 f)
		{
			if(gameObject.activeInHierarchy)
				force += f;
		}
		public void AddRelativeForce(Vector3 f) { AddForce(transform.rotation * f); }
		public void AddTorque(Vector3 t)
		{
			if(gameObject.activeInHierarchy)
				torque += t;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach(GameObject go in Engine.objects)
				if(go.activeInHierarchy)
					foreach(Collider c in go.GetComponents<Collider>())
						if(c.enabled)
							list.Add(c);
			return list;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach(Collider c in Colliders())
			{
				float t = Hit(c, ray);
				if(t >= 0 && t <= distance)
					hits.Add(new RaycastHit { point = ray.GetPoint(t), distance = t, collider = c });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Colliders().FindAll(c => Overlap(c, position, radius)).ToArray();
		}

		// The distance along the ray to where it enters the collider, or -1.
		static float Hit(Collider c, Ray ray)
		{
			Vector3 min, max;
			float r;
			c.Shape(out min, out max, out r);
			if(r >= 0)
			{
				Vector3 oc = ray.origin - min;
				float b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r, d = b * b - q;
				return d < 0 || q < 0 ? -1 : -b - (float)Math.Sqrt(d);
			}
			float near = float.MinValue, far = float.MaxValue;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, dir = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			for(int i = 0; i < 3; i++)
			{
				if(Math.Abs(dir[i]) < 1e-8f)
				{
					if(o[i] < lo[i] || o[i] > hi[i])
						return -1;
					continue;
				}
				float t1 = (lo[i] - o[i]) / dir[i], t2 = (hi[i] - o[i]) / dir[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near > far || near < 0 ? -1 : near;
		}

		static bool Overlap(Collider c, Vector3 p, float radius)
		{
			Vector3 min, max;
			float r;
			c.Shape(out min, out max, out r);
			if(r >= 0)
				return (p - min).magnitude < radius + r;
			Vector3 closest = new Vector3(Math.Clamp(p.x, min.x, max.x), Math.Clamp(p.y, min.y, max.y), Math.Clamp(p.z, min.z, max.z));
			return (p - closest).magnitude < radius;
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 min, max;
			float r;
			b.Shape(out min, out max, out r);
			if(r >= 0)
				return Overlap(a, min, r);
			a.Shape(out Vector3 amin, out Vector3 amax, out float ar);
			if(ar >= 0)
				return Overlap(b, amin, ar);
			return amin.x < max.x && min.x < amax.x && amin.y < max.y && min.y < amax.y && amin.z < max.z && min.z < amax.z;
		}

		// Moves the rigidbodies, then sends the enter messages of the pairs that began to overlap.
		internal static void Step(float dt)
		{
			if(dt <= 0)
				return;
			foreach(GameObject go in Engine.objects.ToArray())
			{
				Rigidbody rb = go.GetComponent<Rigidbody>();
				if(rb == null || rb.isKinematic)
					continue;
				if(!go.activeInHierarchy)
				{
					rb.force = rb.torque = Vector3.zero;
					continue;
				}
				if(rb.useGravity)
					rb.velocity += gravity * dt;
				rb.velocity += rb.force / rb.mass * dt;
				// Torque is divided by mass, where Unity uses the inertia tensor, and no drag is
				// applied, whereas Unity's default angular drag is 0.05.
				rb.angularVelocity += rb.torque / rb.mass * dt;
				rb.force = rb.torque = Vector3.zero;
				go.transform.position += rb.velocity * dt;
				float w = rb.angularVelocity.magnitude;
				if(w > 0)
					go.transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, rb.angularVelocity) * go.transform.rotation;
			}
			List<Collider> all = Colliders();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for(int i = 0; i < all.Count; i++)
				for(int j = i + 1; j < all.Count; j++)
					if(Overlap(all[i], all[j]))
						now.Add((all[i], all[j]));
			HashSet<(Collider, Collider)> before = touching;
			touching = now;
			// Pairs are reported even when neither collider has a rigidbody; Unity sends trigger
			// and collision messages only when at least one of the two has one.
			foreach((Collider a, Collider b) in now)
			{
				if(before.Contains((a, b)) || !a || !b)
					continue;
				bool trigger = a.isTrigger || b.isTrigger;
				Notify(a, b, trigger);
				Notify(b, a, trigger);
			}
		}

		// The message goes to the collider's object and to the object that holds its rigidbody.
		static void Notify(Collider self, Collider other, bool trigger)
		{
			if(!self.gameObject.activeInHierarchy)
				return;
			Rigidbody ra = self.attachedRigidbody, rb = other.attachedRigidbody;
			object arg = other;
			if(!trigger)
				arg = new Collision { collider = other, relativeVelocity = (ra ? ra.velocity : Vector3.zero) - (rb ? rb.velocity : Vector3.zero) };
			string message = trigger ? "OnTriggerEnter" : "OnCollisionEnter";
			Engine.Send(self.gameObject, message, arg);
			if(ra && ra.gameObject != self.gameObject)
				Engine.Send(ra.gameObject, message, arg);
		}
	}
}
