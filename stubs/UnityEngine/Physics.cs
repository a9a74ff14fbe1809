// Stand-in for the Unity engine (UnityEngine): Collider, BoxCollider,
// CharacterController, Rigidbody, RaycastHit, Physics. Plain: physics answered from collider bounds only, no physics
// engine. Queries test the world-space bounding boxes of enabled colliders on active objects; rigidbodies store
// their values; a CharacterController is stopped by the boxes of solid colliders; trigger enter/exit messages come
// from boxes starting or ceasing to overlap at each fixed step (except layer pairs the collision matrix keeps apart).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Where a CharacterController touched something during its last Move.</summary>
	[Flags]
	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}

	/// <summary>How Rigidbody.AddForce applies a force.</summary>
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		Acceleration = 5
	}

	/// <summary>A shape for queries and triggers; its extent is the world-space box its bounds give.</summary>
	public class Collider : Component
	{
		private bool m_Enabled = true;
		private bool m_IsTrigger;

		/// <summary>A disabled collider is left out of queries, movement and triggers.</summary>
		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		/// <summary>A trigger is hit by queries but does not stop a CharacterController; it sends trigger messages.</summary>
		public bool isTrigger
		{
			get { return m_IsTrigger; }
			set { m_IsTrigger = value; }
		}

		/// <summary>The world-space box around the collider's shape.</summary>
		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				if (t == null)
				{
					return new Bounds(Vector3.zero, Vector3.zero);
				}
				return ComputeBounds(t);
			}
		}

		/// <summary>The shape's world box; the base class has no shape and gives a point at the object's position.</summary>
		internal virtual Bounds ComputeBounds(Transform t)
		{
			return new Bounds(t.position, Vector3.zero);
		}

		/// <summary>The Rigidbody on this object or the nearest parent that has one, or null.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
					if (body != null)
					{
						return body;
					}
				}
				return null;
			}
		}

		/// <summary>The point of the bounds nearest to position.</summary>
		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			return bounds.ClosestPoint(position);
		}

		/// <summary>Whether the collider takes part in queries now: enabled, alive and on an active object.</summary>
		internal bool IsLive
		{
			get
			{
				GameObject go = owner;
				return m_Enabled && !destroyed && go != null && !go.isAsset && go.activeInHierarchy;
			}
		}

		/// <summary>The world box of an oriented local box (center and half size in local units).</summary>
		internal static Bounds OrientedBox(Transform t, Vector3 localCenter, Vector3 localHalf)
		{
			Quaternion rot = t.rotation;
			Vector3 ax = rot * new Vector3(localHalf.x, 0f, 0f);
			Vector3 ay = rot * new Vector3(0f, localHalf.y, 0f);
			Vector3 az = rot * new Vector3(0f, 0f, localHalf.z);
			Vector3 ext = new Vector3(
				Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
				Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
				Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
			return new Bounds(t.TransformPoint(localCenter), ext * 2f);
		}

		internal static Vector3 AbsScale(Transform t)
		{
			Vector3 s = t.lossyScale;
			return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
		}
	}

	/// <summary>A box, centered at center in local space, of the given size before the object's scale.</summary>
	public class BoxCollider : Collider
	{
		private Vector3 m_Center = Vector3.zero;
		private Vector3 m_Size = Vector3.one;

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public Vector3 size
		{
			get { return m_Size; }
			set { m_Size = value; }
		}

		internal override Bounds ComputeBounds(Transform t)
		{
			Vector3 s = t.lossyScale;
			Vector3 half = new Vector3(Math.Abs(m_Size.x * s.x), Math.Abs(m_Size.y * s.y), Math.Abs(m_Size.z * s.z)) * 0.5f;
			return OrientedBox(t, m_Center, half);
		}
	}

	/// <summary>
	/// An upright capsule moved by Move: it slides along the world axes and stops at the boxes of solid
	/// (non-trigger) colliders, stepping up ledges no higher than stepOffset.
	/// </summary>
	public class CharacterController : Collider
	{
		private Vector3 m_Center = Vector3.zero;
		private float m_Radius = 0.5f;
		private float m_Height = 2f;
		private CollisionFlags m_CollisionFlags;

		// Overlaps thinner than this do not count, so touching boxes (a floor under the feet) do not block.
		private const float Tolerance = 0.005f;

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public float radius
		{
			get { return m_Radius; }
			set { m_Radius = value; }
		}

		public float height
		{
			get { return m_Height; }
			set { m_Height = value; }
		}

		/// <summary>Highest ledge it steps onto while moving sideways.</summary>
		public float stepOffset { get; set; } = 0.3f;

		/// <summary>Whether the last Move ended standing on something.</summary>
		public bool isGrounded
		{
			get { return (m_CollisionFlags & CollisionFlags.Below) != 0; }
		}

		internal override Bounds ComputeBounds(Transform t)
		{
			Vector3 s = AbsScale(t);
			float r = Math.Abs(m_Radius) * Math.Max(s.x, s.z);
			float halfHeight = Math.Max(Math.Abs(m_Height) * s.y * 0.5f, r);
			return new Bounds(t.TransformPoint(m_Center), new Vector3(r, halfHeight, r) * 2f);
		}

		/// <summary>
		/// Moves by motion: first along x, then z, then y. Each part stops where the capsule's box would enter a
		/// solid collider's box; a sideways stop at a ledge up to stepOffset high steps up onto it.
		/// </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			Transform t = transform;
			if (!IsLive)
			{
				Debug.LogWarning("CharacterController.Move called on inactive controller");
				return CollisionFlags.None;
			}
			List<Bounds> solids = new List<Bounds>();
			foreach (Collider c in (Collider[])FindObjectsOfType(typeof(Collider)))
			{
				if (c == this || c.isTrigger || !c.IsLive)
				{
					continue;
				}
				// Its own object's and children's colliders move with it.
				if (c.transform == t || c.transform.IsChildOf(t))
				{
					continue;
				}
				solids.Add(c.bounds);
			}
			bool wasGrounded = isGrounded;
			Bounds start = bounds;
			Vector3 lo = start.min;
			Vector3 hi = start.max;
			CollisionFlags flags = CollisionFlags.None;

			int[] sideAxes = { 0, 2 };
			foreach (int axis in sideAxes)
			{
				float want = motion[axis];
				if (want == 0f)
				{
					continue;
				}
				int blocker;
				float got = Sweep(lo, hi, axis, want, solids, out blocker);
				if (blocker >= 0 && Math.Abs(got) < Math.Abs(want))
				{
					// A low ledge: step up onto it when that leaves the way clear.
					float rise = solids[blocker].max.y - lo.y;
					if (wasGrounded && rise > 0f && rise <= stepOffset)
					{
						Vector3 upLo = lo;
						Vector3 upHi = hi;
						upLo.y += rise;
						upHi.y += rise;
						int upBlocker;
						float upGot = Sweep(upLo, upHi, axis, want, solids, out upBlocker);
						if (!OverlapsAny(upLo, upHi, solids) && Math.Abs(upGot) > Math.Abs(got))
						{
							lo = upLo;
							hi = upHi;
							got = upGot;
							blocker = upBlocker;
						}
					}
					if (blocker >= 0 && Math.Abs(got) < Math.Abs(want))
					{
						flags |= CollisionFlags.Sides;
					}
				}
				lo[axis] += got;
				hi[axis] += got;
			}

			float wantY = motion.y;
			if (wantY != 0f)
			{
				int blocker;
				float got = Sweep(lo, hi, 1, wantY, solids, out blocker);
				if (blocker >= 0 && Math.Abs(got) < Math.Abs(wantY))
				{
					flags |= wantY < 0f ? CollisionFlags.Below : CollisionFlags.Above;
				}
				lo.y += got;
				hi.y += got;
			}

			Vector3 delta = lo - start.min;
			t.position = t.position + delta;
			m_CollisionFlags = flags;
			return flags;
		}

		// How far the box lo..hi can move along axis (want signed) before it enters one of the solids.
		// blocker is the index of the solid that stops it, or -1.
		private static float Sweep(Vector3 lo, Vector3 hi, int axis, float want, List<Bounds> solids, out int blocker)
		{
			blocker = -1;
			float got = want;
			for (int i = 0; i < solids.Count; i++)
			{
				Bounds b = solids[i];
				Vector3 bLo = b.min;
				Vector3 bHi = b.max;
				if (!OverlapOtherAxes(lo, hi, bLo, bHi, axis))
				{
					continue;
				}
				if (want > 0f)
				{
					float gap = bLo[axis] - hi[axis];
					if (gap < -Tolerance)
					{
						// Already inside it: left alone so the controller can move out.
						continue;
					}
					if (gap < got)
					{
						got = Math.Max(gap, 0f);
						blocker = i;
					}
				}
				else
				{
					float gap = bHi[axis] - lo[axis];
					if (gap > Tolerance)
					{
						continue;
					}
					if (gap > got)
					{
						got = Math.Min(gap, 0f);
						blocker = i;
					}
				}
			}
			return got;
		}

		private static bool OverlapOtherAxes(Vector3 lo, Vector3 hi, Vector3 bLo, Vector3 bHi, int axis)
		{
			for (int i = 0; i < 3; i++)
			{
				if (i == axis)
				{
					continue;
				}
				if (!(lo[i] < bHi[i] - Tolerance && hi[i] > bLo[i] + Tolerance))
				{
					return false;
				}
			}
			return true;
		}

		private static bool OverlapsAny(Vector3 lo, Vector3 hi, List<Bounds> solids)
		{
			foreach (Bounds b in solids)
			{
				Vector3 bLo = b.min;
				Vector3 bHi = b.max;
				bool overlap = true;
				for (int i = 0; i < 3 && overlap; i++)
				{
					overlap = lo[i] < bHi[i] - Tolerance && hi[i] > bLo[i] + Tolerance;
				}
				if (overlap)
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>A body's motion values. Plain: they are stored; nothing integrates them (no physics engine).</summary>
	public class Rigidbody : Component
	{
		private Vector3 m_Velocity;
		private Vector3 m_AngularVelocity;
		private bool m_IsKinematic;
		private bool m_UseGravity = true;
		private float m_Mass = 1f;

		public Vector3 velocity
		{
			get { return m_Velocity; }
			set { m_Velocity = value; }
		}

		public Vector3 angularVelocity
		{
			get { return m_AngularVelocity; }
			set { m_AngularVelocity = value; }
		}

		public bool isKinematic
		{
			get { return m_IsKinematic; }
			set { m_IsKinematic = value; }
		}

		public bool useGravity
		{
			get { return m_UseGravity; }
			set { m_UseGravity = value; }
		}

		/// <summary>The body's position: its transform's.</summary>
		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		/// <summary>Puts the body at position (at once: there is no physics step to wait for).</summary>
		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}

		/// <summary>Changes the stored velocity as one fixed step of the force would (kinematic bodies ignore it).</summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (m_IsKinematic)
			{
				return;
			}
			switch (mode)
			{
				case ForceMode.Force:
					m_Velocity += force * (Time.fixedDeltaTime / m_Mass);
					break;
				case ForceMode.Acceleration:
					m_Velocity += force * Time.fixedDeltaTime;
					break;
				case ForceMode.Impulse:
					m_Velocity += force / m_Mass;
					break;
				default:
					m_Velocity += force;
					break;
			}
		}

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}

		/// <summary>The point nearest to position of the bounds of the colliders attached to this body.</summary>
		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			bool any = false;
			Bounds all = new Bounds(transform.position, Vector3.zero);
			foreach (Collider c in gameObject.GetComponentsInChildren<Collider>())
			{
				if (!c.enabled || c.attachedRigidbody != this)
				{
					continue;
				}
				if (!any)
				{
					all = c.bounds;
					any = true;
				}
				else
				{
					all.Encapsulate(c.bounds);
				}
			}
			return all.ClosestPoint(position);
		}
	}

	/// <summary>What a query hit.</summary>
	public struct RaycastHit
	{
		private Vector3 m_Point;
		private float m_Distance;
		private Collider m_Collider;

		internal RaycastHit(Vector3 point, float distance, Collider collider)
		{
			m_Point = point;
			m_Distance = distance;
			m_Collider = collider;
		}

		/// <summary>Where the ray met the collider's box.</summary>
		public Vector3 point
		{
			get { return m_Point; }
			set { m_Point = value; }
		}

		/// <summary>Distance from the ray's origin to the point.</summary>
		public float distance
		{
			get { return m_Distance; }
			set { m_Distance = value; }
		}

		public Collider collider
		{
			get { return m_Collider; }
		}

		/// <summary>The collider's attached Rigidbody, or null.</summary>
		public Rigidbody rigidbody
		{
			get { return m_Collider != null ? m_Collider.attachedRigidbody : null; }
		}

		/// <summary>The transform of the rigidbody hit, or of the collider when it has none.</summary>
		public Transform transform
		{
			get
			{
				if (m_Collider == null)
				{
					return null;
				}
				Rigidbody body = m_Collider.attachedRigidbody;
				return body != null ? body.transform : m_Collider.transform;
			}
		}
	}

	/// <summary>Scene queries against collider bounds, and the trigger messages.</summary>
	public static class Physics
	{
		/// <summary>Stored only: nothing falls.</summary>
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		// Collider pairs whose boxes overlapped at the last fixed step, in the order they began.
		private static readonly List<ColliderPair> touching = new List<ColliderPair>();

		private struct ColliderPair : IEquatable<ColliderPair>
		{
			public Collider a;
			public Collider b;

			public ColliderPair(Collider x, Collider y)
			{
				// Ordered so a pair has one form whichever way it was found.
				if (x.GetInstanceID() <= y.GetInstanceID())
				{
					a = x;
					b = y;
				}
				else
				{
					a = y;
					b = x;
				}
			}

			public bool Equals(ColliderPair other)
			{
				return ReferenceEquals(a, other.a) && ReferenceEquals(b, other.b);
			}

			public override bool Equals(object obj)
			{
				return obj is ColliderPair && Equals((ColliderPair)obj);
			}

			public override int GetHashCode()
			{
				return a.GetInstanceID() * 486187739 ^ b.GetInstanceID();
			}
		}

		// ---------------------------------------------------------------- Raycast

		/// <summary>
		/// The nearest collider box (of an enabled collider on an active object whose layer is in layerMask, triggers
		/// included) the ray enters within maxDistance. A box the ray starts inside is not hit.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			bool found = false;
			foreach (Collider c in Candidates(layerMask))
			{
				RaycastHit hit;
				if (RaycastCollider(c, origin, direction, maxDistance, out hit) && (!found || hit.distance < hitInfo.distance))
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		// ---------------------------------------------------------------- RaycastAll

		/// <summary>Every collider box the ray enters within maxDistance, nearest first.</summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Candidates(layerMask))
			{
				RaycastHit hit;
				if (RaycastCollider(c, origin, direction, maxDistance, out hit))
				{
					hits.Add(hit);
				}
			}
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits.ToArray();
		}

		// ---------------------------------------------------------------- OverlapSphere

		/// <summary>The colliders (layer in layerMask, triggers included) whose boxes come within radius of position.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> found = new List<Collider>();
			float r2 = radius * radius;
			foreach (Collider c in Candidates(layerMask))
			{
				if (c.bounds.SqrDistance(position) <= r2)
				{
					found.Add(c);
				}
			}
			return found.ToArray();
		}

		// ---------------------------------------------------------------- helpers

		// The live colliders whose object's layer is in the mask.
		private static List<Collider> Candidates(int layerMask)
		{
			List<Collider> list = new List<Collider>();
			foreach (Collider c in (Collider[])Object.FindObjectsOfType(typeof(Collider)))
			{
				if (c.IsLive && InMask(c.gameObject.layer, layerMask))
				{
					list.Add(c);
				}
			}
			return list;
		}

		private static bool InMask(int layer, int layerMask)
		{
			return layer >= 0 && layer < 32 && (layerMask & (1 << layer)) != 0;
		}

		/// <summary>The ray (direction normalised here) against one collider's box.</summary>
		internal static bool RaycastCollider(Collider c, Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hit)
		{
			hit = default(RaycastHit);
			float len = direction.magnitude;
			if (len < 1e-12f || float.IsNaN(len))
			{
				return false;
			}
			Vector3 dir = direction / len;
			Bounds b = c.bounds;
			Vector3 lo = b.min;
			Vector3 hi = b.max;
			float tNear = float.NegativeInfinity;
			float tFar = float.PositiveInfinity;
			int nearAxis = -1;
			for (int i = 0; i < 3; i++)
			{
				float o = origin[i];
				float d = dir[i];
				if (Math.Abs(d) < 1e-12f)
				{
					if (o < lo[i] || o > hi[i])
					{
						return false;
					}
					continue;
				}
				float t1 = (lo[i] - o) / d;
				float t2 = (hi[i] - o) / d;
				if (t1 > t2)
				{
					float swap = t1;
					t1 = t2;
					t2 = swap;
				}
				if (t1 > tNear)
				{
					tNear = t1;
					nearAxis = i;
				}
				if (t2 < tFar)
				{
					tFar = t2;
				}
				if (tNear > tFar)
				{
					return false;
				}
			}
			// Starting inside the box (or with the box behind) is no hit.
			if (nearAxis < 0 || tNear < 0f || tNear > maxDistance)
			{
				return false;
			}
			hit = new RaycastHit(origin + dir * tNear, tNear, c);
			return true;
		}

		// ---------------------------------------------------------------- triggers

		/// <summary>
		/// Called by the host after each FixedUpdate: a trigger collider and another collider (one of them on a
		/// Rigidbody or a CharacterController, not both on the same Rigidbody) whose boxes begin to overlap send
		/// OnTriggerEnter(other) to both objects; pairs that stop overlapping, or where one collider is disabled,
		/// destroyed or deactivated, send OnTriggerExit.
		/// </summary>
		internal static void FixedStep()
		{
			List<Collider> live = new List<Collider>();
			foreach (Collider c in (Collider[])Object.FindObjectsOfType(typeof(Collider)))
			{
				if (c.IsLive)
				{
					live.Add(c);
				}
			}
			int n = live.Count;
			Bounds[] boxes = new Bounds[n];
			Rigidbody[] bodies = new Rigidbody[n];
			bool[] moving = new bool[n];
			int[] order = new int[n];
			for (int i = 0; i < n; i++)
			{
				Collider c = live[i];
				boxes[i] = c.bounds;
				bodies[i] = c.attachedRigidbody;
				moving[i] = bodies[i] != null || c is CharacterController || c.gameObject.GetComponent<CharacterController>() != null;
				order[i] = i;
			}
			// Sweep along x: only boxes whose x ranges overlap are compared.
			Array.Sort(order, (p, q) => boxes[p].min.x.CompareTo(boxes[q].min.x));

			HashSet<ColliderPair> now = new HashSet<ColliderPair>();
			List<ColliderPair> nowList = new List<ColliderPair>();
			for (int s = 0; s < n; s++)
			{
				int i = order[s];
				float maxX = boxes[i].max.x;
				for (int u = s + 1; u < n; u++)
				{
					int j = order[u];
					if (boxes[j].min.x >= maxX)
					{
						break;
					}
					Collider ci = live[i];
					Collider cj = live[j];
					if (!ci.isTrigger && !cj.isTrigger)
					{
						continue;
					}
					if (!moving[i] && !moving[j])
					{
						continue;
					}
					if (bodies[i] != null && ReferenceEquals(bodies[i], bodies[j]))
					{
						continue;
					}
					if (ReferenceEquals(ci.gameObject, cj.gameObject))
					{
						continue;
					}
					if (LayersIgnored(ci.gameObject.layer, cj.gameObject.layer))
					{
						continue;
					}
					if (!Overlap(boxes[i], boxes[j]))
					{
						continue;
					}
					ColliderPair pair = new ColliderPair(ci, cj);
					if (now.Add(pair))
					{
						nowList.Add(pair);
					}
				}
			}

			List<ColliderPair> exits = new List<ColliderPair>();
			HashSet<ColliderPair> before = new HashSet<ColliderPair>(touching);
			foreach (ColliderPair pair in touching)
			{
				if (!now.Contains(pair))
				{
					exits.Add(pair);
				}
			}
			List<ColliderPair> enters = new List<ColliderPair>();
			foreach (ColliderPair pair in nowList)
			{
				if (!before.Contains(pair))
				{
					enters.Add(pair);
				}
			}
			// The remembered pairs keep their order: old ones first, then the new ones.
			touching.RemoveAll(p => !now.Contains(p));
			touching.AddRange(enters);

			foreach (ColliderPair pair in exits)
			{
				Send(pair.a, "OnTriggerExit", pair.b);
				Send(pair.b, "OnTriggerExit", pair.a);
			}
			foreach (ColliderPair pair in enters)
			{
				// The trigger's object hears first.
				Collider first = pair.a.isTrigger ? pair.a : pair.b;
				Collider second = ReferenceEquals(first, pair.a) ? pair.b : pair.a;
				if (!first.IsLive || !second.IsLive)
				{
					// Gone before its turn (an earlier message switched it off): it never entered.
					touching.Remove(pair);
					continue;
				}
				Send(first, "OnTriggerEnter", second);
				if (second.IsLive)
				{
					Send(second, "OnTriggerEnter", first);
				}
			}
		}

		// Layer pairs whose colliders never meet (the project's collision matrix), from
		// Resources/ProjectSettings/LayerCollisions.txt ("name,name" a line), read once.
		private static HashSet<int> ignoredLayerPairs;

		private static bool LayersIgnored(int a, int b)
		{
			if (ignoredLayerPairs == null)
			{
				HashSet<int> pairs = new HashSet<int>();
				string path = System.IO.Path.Combine(Resources.RootFolder, "ProjectSettings", "LayerCollisions.txt");
				if (System.IO.File.Exists(path))
				{
					foreach (string line in System.IO.File.ReadAllLines(path))
					{
						string[] names = line.Split(',');
						if (names.Length == 2)
						{
							int x = LayerMask.NameToLayer(names[0].Trim());
							int y = LayerMask.NameToLayer(names[1].Trim());
							pairs.Add(x * 32 + y);
							pairs.Add(y * 32 + x);
						}
					}
				}
				ignoredLayerPairs = pairs;
			}
			return ignoredLayerPairs.Contains(a * 32 + b);
		}

		/// <summary>For Host.Reset: forgets the overlapping pairs (no exit messages) and restores gravity.</summary>
		internal static void ResetState()
		{
			touching.Clear();
			gravity = new Vector3(0f, -9.81f, 0f);
		}

		private static bool Overlap(Bounds x, Bounds y)
		{
			Vector3 xLo = x.min;
			Vector3 xHi = x.max;
			Vector3 yLo = y.min;
			Vector3 yHi = y.max;
			return xLo.x < yHi.x && xHi.x > yLo.x && xLo.y < yHi.y && xHi.y > yLo.y && xLo.z < yHi.z && xHi.z > yLo.z;
		}

		private static void Send(Collider receiver, string message, Collider other)
		{
			if (receiver.destroyed)
			{
				return;
			}
			GameObject go = receiver.owner;
			if (go == null || go.isAsset)
			{
				return;
			}
			go.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
		}
	}
}
