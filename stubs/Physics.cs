// Stand-in for Unity's physics and camera (UnityEngine.Collider, SphereCollider, BoxCollider,
// Rigidbody, Physics, RaycastHit, Camera): trigger contacts, ray casts, bodies moved each frame,
// and a perspective projection; no real rigid-body solver.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;
		internal abstract Vector3 closest(Vector3 point);
		internal bool contains(Vector3 point) { return (closest(point) - point).sqrMagnitude < 1e-6f; }
		internal abstract float ray(Vector3 origin, Vector3 direction);
		internal Vector3 world_center { get { return transform.TransformPoint(center); } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal float world_radius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
		internal override Vector3 closest(Vector3 point)
		{
			Vector3 d = point - world_center;
			return d.magnitude <= world_radius ? point : world_center + d.normalized * world_radius;
		}
		internal override float ray(Vector3 origin, Vector3 direction)
		{
			Vector3 oc = origin - world_center;
			float b = Vector3.Dot(oc, direction), c = oc.sqrMagnitude - world_radius * world_radius, disc = b * b - c;
			if (disc < 0) {
				return -1;
			}
			float t = -b - (float)Math.Sqrt(disc);
			return t >= 0 ? t : -b + (float)Math.Sqrt(disc);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 closest(Vector3 point)
		{
			Vector3 p = transform.InverseTransformPoint(point) - center, h = size / 2;
			Vector3 q = new Vector3(Mathf.Clamp(p.x, -h.x, h.x), Mathf.Clamp(p.y, -h.y, h.y), Mathf.Clamp(p.z, -h.z, h.z));
			return q == p ? point : transform.TransformPoint(q + center);
		}
		internal override float ray(Vector3 origin, Vector3 direction)
		{
			Vector3 o = transform.InverseTransformPoint(origin) - center, d = transform.InverseTransformPoint(origin + direction) - center - o, h = size / 2;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { h.x, h.y, h.z };
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(ds[i]) < 1e-9f) {
					if (Math.Abs(os[i]) > hs[i]) return -1;
					continue;
				}
				float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near > far || far < 0 ? -1 : Math.Max(near, 0);
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1, drag;
		public bool useGravity = true;
		/// <summary>
		/// The force goes into the velocity at once, as one fixed step of 0.02 seconds, while Unity
		/// gathers it and applies it over Time.fixedDeltaTime at the next physics step.
		/// </summary>
		public void AddForce(Vector3 force) { velocity += force / mass * 0.02f; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		internal static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();

		static List<Collider> live()
		{
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c && c.enabled).ToList();
		}

		static bool overlap(Collider a, Collider b)
		{
			if (b is SphereCollider s) {
				return (a.closest(s.world_center) - s.world_center).magnitude <= s.world_radius;
			}
			if (a is SphereCollider) {
				return overlap(b, a);
			}
			return a.contains(b.closest(a.world_center)) || b.contains(a.closest(b.world_center));
		}

		// Moves the bodies, then sends OnTriggerEnter to both objects once when two enabled
		// colliders, one of them a trigger, start to overlap.
		internal static void step(float dt)
		{
			foreach (GameObject go in Engine.objects.ToArray()) {
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (body && go.activeInHierarchy) {
					if (body.useGravity) body.velocity += new Vector3(0, -9.81f, 0) * dt;
					body.velocity *= Math.Max(0, 1 - body.drag * dt);
					go.transform.position += body.velocity * dt;
				}
			}
			List<Collider> all = live();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all[i], b = all[j];
					// Unity sends trigger messages only when one of the two objects has a
					// Rigidbody, and it also sends OnTriggerStay and OnTriggerExit; here no body
					// is needed and only the enter message is sent.
					if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger) && overlap(a, b)) {
						now.Add((a, b));
						if (!overlaps.Contains((a, b))) {
							a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
							b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
						}
					}
				}
			}
			overlaps = now;
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray.origin, ray.direction, out hit, maxDistance); }

		// The nearest enabled collider along the ray, other than one that holds the origin.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			direction = direction.normalized;
			float best = maxDistance;
			foreach (Collider c in live()) {
				float t = c.contains(origin) ? -1 : c.ray(origin, direction);
				if (t >= 0 && t <= best) {
					best = t;
					hit = new RaycastHit { collider = c, point = origin + direction * t, distance = t };
				}
			}
			return hit.collider;
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		float aspect { get { return (float)Screen.width / Screen.height; } }
		float tan { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }

		public static Camera main
		{
			get
			{
				// Unity's Camera.main also needs the Camera component to be enabled; this stub
				// does not check that.
				GameObject go = Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == "MainCamera" && g.GetComponent<Camera>());
				return go ? go.GetComponent<Camera>() : null;
			}
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float z = Math.Abs(p.z) < 1e-6f ? 1e-6f : p.z;
			return new Vector3(p.x / (z * tan * aspect) * 0.5f + 0.5f, p.y / (z * tan) * 0.5f + 0.5f, p.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float z = position.z;
			Vector3 p = new Vector3((position.x - 0.5f) * 2 * z * tan * aspect, (position.y - 0.5f) * 2 * z * tan, z);
			return transform.position + transform.rotation * p;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 far = ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, 1));
			// The ray starts at the camera's position here, not on the near clip plane as in
			// Unity.
			return new Ray(transform.position, far - transform.position);
		}
	}
}
