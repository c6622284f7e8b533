// Stand-in for the Unity engine: colliders and ray casts. A ray is tested against the box of
// every enabled BoxCollider on an active object whose layer is in the mask.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		internal virtual Bounds LocalBounds() { return new Bounds(); }

		/// The box in world space; empty while the collider is disabled or its object inactive, as Unity's.
		public Bounds bounds
		{
			get
			{
				if (!enabled || !gameObject.activeInHierarchy) return new Bounds();
				return Physics.TransformBounds(transform.localToWorldMatrix, LocalBounds());
			}
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			if (!enabled || !gameObject.activeInHierarchy) return false;
			// a flat object (a scale of 0 on an axis) has no inverse: its box is tested in world space
			Vector3 ls = transform.lossyScale;
			bool flat = ls.x * ls.y * ls.z == 0f;
			Matrix4x4 toLocal = transform.worldToLocalMatrix;
			Vector3 o = flat ? ray.origin : toLocal.MultiplyPoint3x4(ray.origin), d = flat ? ray.direction : toLocal.MultiplyVector(ray.direction);
			Bounds b = flat ? bounds : LocalBounds();
			Vector3 min = b.min, max = b.max;
			float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
			int axis = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1E-12f)
				{
					if (o[i] < min[i] || o[i] > max[i]) return false;
					continue;
				}
				float a = (min[i] - o[i]) / d[i], c = (max[i] - o[i]) / d[i];
				if (a > c) { float s = a; a = c; c = s; }
				if (a > t0) { t0 = a; axis = i; }
				if (c < t1) t1 = c;
				if (t0 > t1) return false;
			}
			float t = t0 >= 0f ? t0 : t1;
			if (t < 0f || t > maxDistance) return false;
			Vector3 n = Vector3.zero;
			n[axis] = d[axis] > 0f ? -1f : 1f;
			hitInfo = new RaycastHit { point = ray.origin + ray.direction * t, distance = t, collider = this, normal = flat ? n : transform.TransformDirection(n) };
			return true;
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; } = Vector3.zero;
		internal override Bounds LocalBounds() { return new Bounds(center, size); }
	}

	public sealed class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		internal override Bounds LocalBounds() { return sharedMesh == null ? new Bounds() : sharedMesh.bounds; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		/// Every hit, nearest first.
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in PlayerLoop.Components<Collider>())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				RaycastHit h;
				if (c.Raycast(ray, out h, maxDistance)) hits.Add(h);
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		internal static Bounds TransformBounds(Matrix4x4 m, Bounds local)
		{
			Vector3 mn = local.min, mx = local.max;
			Bounds r = new Bounds(m.MultiplyPoint3x4(mn), Vector3.zero);
			for (int i = 1; i < 8; i++)
				r.Encapsulate(m.MultiplyPoint3x4(new Vector3((i & 1) != 0 ? mx.x : mn.x, (i & 2) != 0 ? mx.y : mn.y, (i & 4) != 0 ? mx.z : mn.z)));
			return r;
		}
	}
}
