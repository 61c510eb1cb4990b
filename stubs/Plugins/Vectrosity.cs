// Stands in for Vectrosity (pre-5.0 API): a VectorLine keeps its points on a GameObject of its own; nothing is drawn.
using UnityEngine;

namespace Vectrosity
{
	public enum LineType { Continuous, Discrete }
	public enum Joins { Weld, None }

	public class VectorLine
	{
		static Camera camera3D;
		readonly Vector3[] points3;
		readonly Material material;
		readonly float width;
		readonly LineType lineType;
		readonly Joins joins;
		float textureScale = 1f;

		public GameObject vectorObject { get; private set; }
		public int layer { get { return vectorObject.layer; } set { vectorObject.layer = value; } }

		public VectorLine(string name, Vector3[] points, Material material, float width, LineType lineType, Joins joins)
		{
			points3 = points;
			this.material = material;
			this.width = width;
			this.lineType = lineType;
			this.joins = joins;
			vectorObject = new GameObject(name);
		}

		public static void Destroy(ref VectorLine line)
		{
			if (line != null && line.vectorObject != null) Object.Destroy(line.vectorObject);
			line = null;
		}

		public static void SetCamera3D(Camera camera) { camera3D = camera; }

		// Vectrosity builds the line mesh here, seen by the 3D camera; the points are the line.
		public void Draw3D() { }

		public void SetTextureScale(float textureScale) { this.textureScale = textureScale; }

		// Fills the line's points (up to segments + 1 of them) with a Catmull-Rom spline through splinePoints.
		public void MakeSpline(Vector3[] splinePoints, int segments, bool loop)
		{
			int sections = loop ? splinePoints.Length : splinePoints.Length - 1;
			for (int i = 0; i <= segments && i < points3.Length; i++)
				points3[i] = Spline.Point(splinePoints, (float)i / segments * sections, loop);
		}
	}

	// Catmull-Rom spline through points p: f runs from 0 (p[0]) to the number of sections (the last point, or p[0] again for a loop).
	internal static class Spline
	{
		internal static Vector3 Point(Vector3[] p, float f, bool loop)
		{
			int n = p.Length;
			if (n == 1) return p[0];
			int sections = loop ? n : n - 1;
			int s = Mathf.Min(Mathf.Max(Mathf.FloorToInt(f), 0), sections - 1);
			float u = f - s, u2 = u * u, u3 = u2 * u;
			Vector3 p0 = At(p, s - 1, loop), p1 = At(p, s, loop), p2 = At(p, s + 1, loop), p3 = At(p, s + 2, loop);
			return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3);
		}

		static Vector3 At(Vector3[] p, int i, bool loop)
		{
			int n = p.Length;
			return loop ? p[(i % n + n) % n] : p[Mathf.Min(Mathf.Max(i, 0), n - 1)];
		}
	}
}
