// Stand-in for the Unity engine: Camera (orthographic and perspective projection through the camera's transform; no drawing).
using System;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		float m_Aspect;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public float aspect { get => m_Aspect > 0 ? m_Aspect : (float)Screen.width / Screen.height; set => m_Aspect = value; }
		/// <summary>
		/// This stub has no viewport rect, so pixelWidth and pixelHeight are always the full
		/// screen; Unity scales them by the camera's rect, so a camera covering part of the screen
		/// maps points differently here.
		/// </summary>
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;

		public static Camera[] allCameras => Host.objects.Where(o => o.activeInHierarchy)
			.SelectMany(o => o.components.OfType<Camera>()).Where(c => c.enabled && !c.destroyed).OrderBy(c => c.depth).ToArray();
		public static Camera main => allCameras.FirstOrDefault(c => c.gameObject.tag == "MainCamera");

		// Camera space: x right, y up, z forward (the view direction), no scale.
		Vector3 ToCamera(Vector3 world) => Quaternion.Inverse(transform.rotation) * (world - transform.position);
		Vector3 ToWorld(Vector3 local) => transform.position + transform.rotation * local;
		float TanHalf => (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var l = ToCamera(position);
			float hx, hy;
			if (orthographic) { hy = orthographicSize; hx = hy * aspect; }
			else { hy = l.z * TanHalf; hx = hy * aspect; }
			return new Vector3((l.x / hx + 1f) * 0.5f * pixelWidth, (l.y / hy + 1f) * 0.5f * pixelHeight, l.z);
		}

		// position.z is the distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float nx = position.x / pixelWidth * 2f - 1f, ny = position.y / pixelHeight * 2f - 1f;
			float hy = orthographic ? orthographicSize : position.z * TanHalf;
			return ToWorld(new Vector3(nx * hy * aspect, ny * hy, position.z));
		}

		public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);

		public Ray ScreenPointToRay(Vector3 position)
		{
			var origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
		}
	}
}
