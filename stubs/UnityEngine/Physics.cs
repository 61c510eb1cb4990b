// Stand-in for the Unity engine: colliders, raycasts against boxes and spheres in world space, layers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Bounds bounds => WorldBounds();
		internal virtual Bounds WorldBounds() => new Bounds(transform.position, Vector3.zero);
		internal virtual bool Intersect(Ray ray, out float distance, out Vector3 normal) { distance = 0; normal = Vector3.zero; return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override Bounds WorldBounds()
		{
			var m = transform.localToWorldMatrix;
			var e = size * 0.5f;
			var b = new Bounds(m.MultiplyPoint3x4(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(m.MultiplyPoint3x4(center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
			return b;
		}

		// Slab test in the box's local space; the ray parameter stays the world distance.
		internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
		{
			var m = transform.worldToLocalMatrix;
			var o = m.MultiplyPoint3x4(ray.origin);
			var d = m.MultiplyVector(ray.direction);
			var min = center - size * 0.5f; var max = center + size * 0.5f;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1; float sign = 0;
			distance = 0; normal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < min[i] || o[i] > max[i]) return false;
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				float s = -1;
				if (t1 > t2) { var x = t1; t1 = t2; t2 = x; s = 1; }
				if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (tmin < 0 || axis < 0) return false;  // behind, or starting inside
			distance = tmin;
			var n = Vector3.zero; n[axis] = sign;
			normal = transform.TransformDirection(n);
			return true;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		float WorldRadius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
		internal override Bounds WorldBounds() => new Bounds(transform.TransformPoint(center), Vector3.one * (2 * WorldRadius));

		internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
		{
			var c = transform.TransformPoint(center);
			float r = WorldRadius;
			var oc = ray.origin - c;
			float b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r, disc = b * b - q;
			distance = 0; normal = Vector3.zero;
			if (q <= 0 || disc < 0) return false;  // starting inside, or a miss
			distance = -b - (float)Math.Sqrt(disc);
			if (distance < 0) return false;
			normal = (ray.GetPoint(distance) - c).normalized;
			return true;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
		public Transform transform => collider != null ? collider.transform : null;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = RaycastAll(ray, distance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
			return hits.Length > 0;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
			Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);

		// Enabled colliders on active objects in the mask, nearest first.
		public static RaycastHit[] RaycastAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<RaycastHit>();
			foreach (var go in Host.objects.ToArray())
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (var c in go.components.OfType<Collider>())
					if (c.enabled && !c.destroyed && c.Intersect(ray, out float d, out Vector3 n) && d <= distance)
						hits.Add(new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, collider = c });
			}
			// Unity makes no promise about the order of RaycastAll results, while this stub sorts
			// them by distance, so code that relies on this order can behave differently in Unity.
			return hits.OrderBy(h => h.distance).ToArray();
		}
	}

	public struct LayerMask
	{
		static readonly string[] names = new string[32];
		static LayerMask()
		{
			names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
			names[8] = "GUI"; names[9] = "GUIClip"; names[10] = "Map"; names[11] = "GameBG1"; names[12] = "GameBG2";
			names[13] = "GameUI"; names[14] = "GameFilter"; names[15] = "GameBlock"; names[16] = "StageEditor";
		}

		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
		public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
	}
}
