// Stand-in for the Unity engine (UnityEngine): Transform, the position, rotation, scale and hierarchy of a GameObject.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>The space that Translate and Rotate work in.</summary>
	public enum Space
	{
		/// <summary>
		/// Unlike Unity's Space, which also has World, this stub defines only Self, so Translate
		/// and Rotate here always move and turn in the object's own local space and their
		/// world-space branches cannot be chosen.
		/// </summary>
		Self
	}

	/// <summary>Position, rotation and scale of an object, relative to its parent; foreach gives its children.</summary>
	public class Transform : Component, IEnumerable
	{
		private Vector3 ownLocalPosition = Vector3.zero;
		private Quaternion ownLocalRotation = Quaternion.identity;
		private Vector3 ownLocalScale = Vector3.one;
		private Transform parentTransform;
		private readonly List<Transform> children = new List<Transform>();

		internal Transform[] Children
		{
			get { return children.ToArray(); }
		}

		public bool hasChanged { get; set; }

		public Vector3 localPosition
		{
			get { return ownLocalPosition; }
			set { ownLocalPosition = value; hasChanged = true; }
		}

		public Quaternion localRotation
		{
			get { return ownLocalRotation; }
			set { ownLocalRotation = value; hasChanged = true; }
		}

		public Vector3 localScale
		{
			get { return ownLocalScale; }
			set { ownLocalScale = value; hasChanged = true; }
		}

		public Vector3 localEulerAngles
		{
			get { return ownLocalRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(ownLocalPosition, ownLocalRotation, ownLocalScale);
				return parentTransform == null ? local : parentTransform.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get { return localToWorldMatrix.inverse; }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? ownLocalPosition : parentTransform.TransformPoint(ownLocalPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? ownLocalRotation : parentTransform.rotation * ownLocalRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? ownLocalScale : Vector3.Scale(parentTransform.lossyScale, ownLocalScale); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		/// <summary>The parent; setting it keeps the world position, rotation and scale, as Unity does.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == parentTransform)
			{
				return;
			}
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			Detach();
			if (newParent != null)
			{
				AttachTo(newParent);
			}
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
				localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
			}
			if (owner != null)
			{
				owner.RefreshTree();
			}
		}

		private static float Divide(float a, float b)
		{
			return b == 0f ? a : a / b;
		}

		internal void AttachTo(Transform newParent)
		{
			parentTransform = newParent;
			newParent.children.Add(this);
			if (newParent.owner.isAsset && !owner.isAsset)
			{
				owner.BecomeAsset();
			}
		}

		internal void Detach()
		{
			if (parentTransform != null)
			{
				parentTransform.children.Remove(this);
				parentTransform = null;
			}
		}

		internal void CopyLocal(Transform source)
		{
			ownLocalPosition = source.ownLocalPosition;
			ownLocalRotation = source.ownLocalRotation;
			ownLocalScale = source.ownLocalScale;
		}

		internal override void CopyFrom(Component source, Func<object, object> remap)
		{
			CopyLocal((Transform)source);
		}

		public Transform root
		{
			get { return parentTransform == null ? this : parentTransform.root; }
		}

		/// <summary>The descendant at that path of child names ("A/B"), or null.</summary>
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0)
				{
					continue;
				}
				Transform next = null;
				foreach (Transform child in current.children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		public bool IsChildOf(Transform other)
		{
			for (Transform t = this; t != null; t = t.parentTransform)
			{
				if (t == other)
				{
					return true;
				}
			}
			return false;
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			return localToWorldMatrix.MultiplyPoint3x4(point);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			return worldToLocalMatrix.MultiplyPoint3x4(point);
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		public void Translate(Vector3 translation)
		{
			Translate(translation, Space.Self);
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
		}

		public void Rotate(Vector3 eulerAngles)
		{
			Rotate(eulerAngles, Space.Self);
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion turn = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self)
			{
				localRotation = ownLocalRotation * turn;
			}
			else
			{
				rotation = turn * rotation;
			}
		}

		public void Rotate(float x, float y, float z)
		{
			Rotate(new Vector3(x, y, z), Space.Self);
		}

		public void LookAt(Transform target)
		{
			LookAt(target.position, Vector3.up);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 direction = worldPosition - position;
			if (direction != Vector3.zero)
			{
				rotation = Quaternion.LookRotation(direction, worldUp);
			}
		}
	}
}
