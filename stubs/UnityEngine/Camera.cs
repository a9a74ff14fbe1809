// Stand-in for the Unity engine (UnityEngine): Camera and GeometryUtility. Plain: nothing is drawn;
// the projections are computed from the camera's transform (it looks down its +Z), its field of view or
// orthographic size and the screen size (physics answered from collider bounds only, no physics engine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A view into the scene. Screen points have their origin at the bottom-left of the screen, in pixels;
	/// viewport points run 0..1 over the camera's rect; the z of a screen or viewport point is the distance
	/// along the camera's view direction.
	/// </summary>
	public class Camera : Behaviour
	{
		private float m_FieldOfView = 60f;
		private bool m_Orthographic;
		private float m_OrthographicSize = 5f;
		private float m_NearClipPlane = 0.3f;
		private float m_FarClipPlane = 1000f;
		private float m_Aspect;
		private bool m_AspectSet;
		private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

		/// <summary>Vertical field of view in degrees (perspective cameras).</summary>
		public float fieldOfView
		{
			get { return m_FieldOfView; }
			set { m_FieldOfView = value; }
		}

		public bool orthographic
		{
			get { return m_Orthographic; }
			set { m_Orthographic = value; }
		}

		/// <summary>Half the view's height in world units (orthographic cameras).</summary>
		public float orthographicSize
		{
			get { return m_OrthographicSize; }
			set { m_OrthographicSize = value; }
		}

		public float farClipPlane
		{
			get { return m_FarClipPlane; }
			set { m_FarClipPlane = value; }
		}

		/// <summary>Width over height: the pixel rect's unless set.</summary>
		public float aspect
		{
			get
			{
				if (m_AspectSet)
				{
					return m_Aspect;
				}
				float h = pixelHeight;
				return h > 0f ? pixelWidth / h : 1f;
			}
			set
			{
				m_Aspect = value;
				m_AspectSet = true;
			}
		}

		public TransparencySortMode transparencySortMode { get; set; } = TransparencySortMode.Default;

		/// <summary>The part of the screen the camera draws into, in pixels.</summary>
		public Rect pixelRect
		{
			get
			{
				float w = Screen.width;
				float h = Screen.height;
				return new Rect(m_Rect.x * w, m_Rect.y * h, m_Rect.width * w, m_Rect.height * h);
			}
			set
			{
				float w = Screen.width;
				float h = Screen.height;
				m_Rect = new Rect(w > 0f ? value.x / w : 0f, h > 0f ? value.y / h : 0f, w > 0f ? value.width / w : 0f, h > 0f ? value.height / h : 0f);
			}
		}

		public int pixelWidth
		{
			get { return (int)Math.Round(m_Rect.width * Screen.width); }
		}

		public int pixelHeight
		{
			get { return (int)Math.Round(m_Rect.height * Screen.height); }
		}

		/// <summary>The camera's forward-looking local frame: x right, y up, z the view distance.</summary>
		private Vector3 ToViewSpace(Vector3 world)
		{
			return Quaternion.Inverse(transform.rotation) * (world - transform.position);
		}

		private Vector3 FromViewSpace(Vector3 view)
		{
			return transform.position + transform.rotation * view;
		}

		// Half the view's width and height at distance 1 (perspective) or in world units (orthographic).
		private void HalfExtents(out float halfW, out float halfH)
		{
			if (m_Orthographic)
			{
				halfH = m_OrthographicSize;
			}
			else
			{
				halfH = (float)Math.Tan(m_FieldOfView * Mathf.Deg2Rad * 0.5f);
			}
			halfW = halfH * aspect;
		}

		/// <summary>Viewport point (0..1 over the rect, z = view distance) of a world point.</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 v = ToViewSpace(position);
			float halfW, halfH;
			HalfExtents(out halfW, out halfH);
			float nx, ny;
			if (m_Orthographic)
			{
				nx = v.x / halfW;
				ny = v.y / halfH;
			}
			else
			{
				float z = v.z;
				if (Math.Abs(z) < 1e-7f)
				{
					z = z < 0f ? -1e-7f : 1e-7f;
				}
				nx = v.x / (z * halfW);
				ny = v.y / (z * halfH);
			}
			return new Vector3((nx + 1f) * 0.5f, (ny + 1f) * 0.5f, v.z);
		}

		/// <summary>World point of a viewport point whose z is the distance along the view.</summary>
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfW, halfH;
			HalfExtents(out halfW, out halfH);
			float nx = position.x * 2f - 1f;
			float ny = position.y * 2f - 1f;
			Vector3 v;
			if (m_Orthographic)
			{
				v = new Vector3(nx * halfW, ny * halfH, position.z);
			}
			else
			{
				v = new Vector3(nx * halfW * position.z, ny * halfH * position.z, position.z);
			}
			return FromViewSpace(v);
		}

		/// <summary>Screen point (pixels from the bottom-left, z = view distance) of a world point.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		/// <summary>World point of a screen point whose z is the distance along the view.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.width != 0f ? (position.x - r.x) / r.width : 0f, r.height != 0f ? (position.y - r.y) / r.height : 0f, position.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}

		/// <summary>The ray from the near plane through a viewport point.</summary>
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane));
			if (m_Orthographic)
			{
				return new Ray(origin, transform.rotation * Vector3.forward);
			}
			return new Ray(origin, origin - transform.position);
		}

		/// <summary>The ray from the near plane through a screen point.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}

		/// <summary>The six planes bounding the view, normals inward: left, right, bottom, top, near, far.</summary>
		internal Plane[] FrustumPlanes()
		{
			Vector3 p = transform.position;
			Quaternion rot = transform.rotation;
			Vector3 forward = rot * Vector3.forward;
			Vector3 right = rot * Vector3.right;
			Vector3 up = rot * Vector3.up;
			float halfW, halfH;
			HalfExtents(out halfW, out halfH);
			Plane[] planes = new Plane[6];
			if (m_Orthographic)
			{
				planes[0] = new Plane(right, p - right * halfW);
				planes[1] = new Plane(-right, p + right * halfW);
				planes[2] = new Plane(up, p - up * halfH);
				planes[3] = new Plane(-up, p + up * halfH);
			}
			else
			{
				planes[0] = new Plane(rot * new Vector3(1f, 0f, halfW), p);
				planes[1] = new Plane(rot * new Vector3(-1f, 0f, halfW), p);
				planes[2] = new Plane(rot * new Vector3(0f, 1f, halfH), p);
				planes[3] = new Plane(rot * new Vector3(0f, -1f, halfH), p);
			}
			planes[4] = new Plane(forward, p + forward * m_NearClipPlane);
			planes[5] = new Plane(-forward, p + forward * m_FarClipPlane);
			return planes;
		}

		/// <summary>For Renderer.isVisible: whether any enabled camera on an active object has the box in its view.</summary>
		internal static bool IsVisible(Bounds bounds)
		{
			foreach (Camera cam in (Camera[])FindObjectsOfType(typeof(Camera)))
			{
				if (cam.enabled && GeometryUtility.TestPlanesAABB(cam.FrustumPlanes(), bounds))
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>Frustum tests.</summary>
	public static class GeometryUtility
	{
		/// <summary>The camera's six frustum planes (left, right, bottom, top, near, far), normals pointing inward.</summary>
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			if (camera == null)
			{
				throw new ArgumentNullException("camera");
			}
			return camera.FrustumPlanes();
		}

		/// <summary>True when the box is inside or crosses every plane (not wholly behind any of them).</summary>
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			if (planes == null)
			{
				throw new ArgumentNullException("planes");
			}
			Vector3 c = bounds.center;
			Vector3 e = bounds.extents;
			foreach (Plane plane in planes)
			{
				Vector3 n = plane.normal;
				float reach = Math.Abs(n.x) * e.x + Math.Abs(n.y) * e.y + Math.Abs(n.z) * e.z;
				if (plane.GetDistanceToPoint(c) + reach < 0f)
				{
					return false;
				}
			}
			return true;
		}
	}
}
