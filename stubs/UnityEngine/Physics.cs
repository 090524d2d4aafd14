/*
 * Stand-in for Unity's physics: box, sphere and mesh colliders (a mesh collider uses its mesh's
 * bounds), ray and sphere casts with layer masks, rigidbodies that fall under gravity until they
 * rest on the collider below, and OnTriggerEnter / OnCollisionEnter when a rigidbody's collider
 * begins to overlap another.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		/// <summary>
		/// Only the built-in names are known; a layer named in a project's settings gives -1 here,
		/// where Unity returns its index.
		/// </summary>
		public static int NameToLayer(string name) { return Array.IndexOf(builtIn, name); }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.GetComponent<Rigidbody>(); } }
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal abstract Bounds LocalBounds { get; }
		// The world box around the collider's local box.
		public Bounds bounds {
			get {
				Bounds local = LocalBounds;
				Matrix4x4 m = transform.localToWorldMatrix;
				Bounds b = new Bounds(m.MultiplyPoint(local.min), Vector3.zero);
				for (int i = 1; i < 8; i++)
					b.Encapsulate(m.MultiplyPoint(new Vector3((i & 1) == 0 ? local.min.x : local.max.x, (i & 2) == 0 ? local.min.y : local.max.y, (i & 4) == 0 ? local.min.z : local.max.z)));
				return b;
			}
		}
		// Casts in the collider's own space, so turned boxes are hit where they are; radius grows the box.
		internal bool Cast(Ray ray, float radius, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Matrix4x4 toLocal = transform.worldToLocalMatrix;
			Vector3 o = toLocal.MultiplyPoint(ray.origin), d = toLocal.MultiplyVector(ray.direction);
			Bounds b = LocalBounds;
			Vector3 s = transform.lossyScale;
			b.extents += new Vector3(radius / Math.Abs(s.x), radius / Math.Abs(s.y), radius / Math.Abs(s.z));
			float t = b.Enter(o, d);
			if (t < 0) return false;
			Vector3 point = transform.localToWorldMatrix.MultiplyPoint(o + d * t);
			float distance = Vector3.Dot(point - ray.origin, ray.direction);
			if (distance > maxDistance) return false;
			// The normal is the reverse of the ray, not the surface normal that Unity reports.
			hit = new RaycastHit { point = point, distance = distance, collider = this, normal = -ray.direction };
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Bounds LocalBounds { get { return new Bounds(center, size); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		/// <summary>
		/// A sphere is treated as its bounding cube, so casts and contacts reach its corners,
		/// unlike Unity's round sphere.
		/// </summary>
		internal override Bounds LocalBounds { get { return new Bounds(center, Vector3.one * radius * 2f); } }
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		internal override Bounds LocalBounds {
			get {
				Mesh mesh = sharedMesh ?? (GetComponent<MeshFilter>() != null ? GetComponent<MeshFilter>().sharedMesh : null);
				return mesh != null ? mesh.bounds : new Bounds(Vector3.zero, Vector3.one);
			}
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1f;
		public Vector3 velocity;
		[NonSerialized] internal Vector3 force;
		[NonSerialized] internal HashSet<Collider> touching = new HashSet<Collider>();
		internal override void OnCloned() { touching = new HashSet<Collider>(); }

		public void AddForce(Vector3 f) { force += f; }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		static IEnumerable<Collider> Colliders()
		{
			return Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled);
		}

		static bool Cast(Ray ray, float radius, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit();
			bool found = false;
			foreach (Collider c in Colliders()) {
				RaycastHit h;
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Cast(ray, radius, maxDistance, out h) && (!found || h.distance < hit.distance)) {
					hit = h;
					found = true;
				}
			}
			return found;
		}
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) { return Cast(ray, 0, out hit, maxDistance, layerMask); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Cast(ray, 0, out hit, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
		{
			return Cast(new Ray(origin, direction), 0, out hit, maxDistance, layerMask);
		}
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hit, float maxDistance)
		{
			return Cast(ray, radius, out hit, maxDistance, DefaultRaycastLayers);
		}

		// One fixed step: gravity and forces move the free bodies, which stop on the top of what is below; then contacts.
		internal static void Step(float dt)
		{
			Collider[] all = Colliders().ToArray();
			foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>()) {
				Collider[] own = rb.GetComponentsInChildren<Collider>();
				if (!rb.isKinematic) {
					rb.velocity += rb.force / rb.mass * dt + (rb.useGravity ? gravity * dt : Vector3.zero);
					Vector3 move = rb.velocity * dt;
					Collider body = own.FirstOrDefault(c => !c.isTrigger && c.enabled);
					if (body != null && move.y < 0) {
						Bounds b = body.bounds;
						foreach (Collider c in all) {
							if (c.isTrigger || own.Contains(c)) continue;
							Bounds o = c.bounds;
							bool below = b.center.x >= o.min.x && b.center.x <= o.max.x && b.center.z >= o.min.z && b.center.z <= o.max.z;
							if (below && b.min.y >= o.max.y - 0.05f && b.min.y + move.y < o.max.y) {
								move.y = o.max.y - b.min.y;
								rb.velocity.y = 0;
							}
						}
					}
					rb.transform.position += move;
				}
				rb.force = Vector3.zero;
				Contacts(rb, own, all);
			}
		}
		static void Contacts(Rigidbody rb, Collider[] own, Collider[] all)
		{
			HashSet<Collider> now = new HashSet<Collider>();
			foreach (Collider mine in own.Where(c => c.enabled)) {
				Bounds b = mine.bounds;
				b.extents += Vector3.one * 0.01f;
				foreach (Collider other in all)
					if (!own.Contains(other) && b.Intersects(other.bounds)) {
						now.Add(other);
						if (rb.touching.Contains(other)) continue;
						if (mine.isTrigger || other.isTrigger) {
							Engine.SendToAll(rb.gameObject, "OnTriggerEnter", other);
							Engine.SendToAll(other.gameObject, "OnTriggerEnter", mine);
						} else {
							Engine.SendToAll(rb.gameObject, "OnCollisionEnter", new Collision { collider = other });
							Engine.SendToAll(other.gameObject, "OnCollisionEnter", new Collision { collider = mine });
						}
						rb.touching.Add(other);
					}
			}
			// Colliders that stop touching are dropped silently; no OnTriggerExit or
			// OnCollisionExit is sent, unlike Unity.
			rb.touching = now;
		}
	}
}
