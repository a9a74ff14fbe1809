// Stand-in for the Unity engine (UnityEngine): Component and Behaviour, the parts of a GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Whether SendMessage must find a receiver.</summary>
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	/// <summary>A part of a GameObject.</summary>
	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return owner == null ? null : owner.transform; }
		}

		public override string name
		{
			get { return owner == null ? base.name : owner.name; }
			set
			{
				if (owner != null)
				{
					owner.name = value;
				}
			}
		}

		public string tag
		{
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public Renderer renderer
		{
			get { return owner.renderer; }
		}

		public Rigidbody rigidbody
		{
			get { return owner.rigidbody; }
		}

		public Animation animation
		{
			get { return owner.animation; }
		}

		public AudioSource audio
		{
			get { return owner.audio; }
		}

		public Light light
		{
			get { return owner.light; }
		}

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return owner.GetComponentsInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return owner.GetComponentsInChildren<T>(includeInactive);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			owner.SendMessage(methodName, options);
		}

		/// <summary>Called once a frame on components of active objects (enabled ones, for Behaviours), after LateUpdate.</summary>
		internal virtual void EngineUpdate()
		{
		}

		/// <summary>Instantiate's copy of an engine component: every field, shallow, engine objects remapped.</summary>
		internal virtual void CopyFrom(Component source, Func<object, object> remap)
		{
			Cloner.CopyAllFields(source, this, remap);
		}

		/// <summary>Called when the component is destroyed.</summary>
		internal virtual void OnEngineDestroy()
		{
		}

		/// <summary>Brings the script's messages in line with its object's active state.</summary>
		internal virtual void RefreshState(bool objectActive)
		{
		}

		/// <summary>Whether EngineUpdate runs for it this frame.</summary>
		internal virtual bool IsUpdating
		{
			get { return true; }
		}
	}

	/// <summary>A component that can be enabled and disabled.</summary>
	public class Behaviour : Component
	{
		private bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
				{
					return;
				}
				isEnabled = value;
				if (owner != null && !owner.constructing && !owner.isAsset)
				{
					RefreshState(owner.activeInHierarchy);
				}
			}
		}

		internal override bool IsUpdating
		{
			get { return isEnabled; }
		}

		/// <summary>Instantiate's copy of the enabled flag, before the copy gets any message.</summary>
		internal void SetEnabledSilently(bool value)
		{
			isEnabled = value;
		}
	}
}
