// Stand-in for the Unity engine (UnityEngine): GameObject, its components, tags, layers and active state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>An object of the scene (or, made by CreateAsset, a prefab template outside it).</summary>
	public sealed class GameObject : Object
	{
		private readonly List<Component> components = new List<Component>();
		private readonly Transform ownTransform;
		private bool selfActive = true;
		private string ownTag = "Untagged";
		internal bool isAsset;
		internal bool constructing;
		internal bool keptOnLoad;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		internal GameObject(string name, bool constructing)
		{
			this.name = name;
			this.constructing = constructing;
			ownTransform = new Transform();
			ownTransform.owner = this;
			components.Add(ownTransform);
			if (!constructing)
			{
				Scene.Register(this);
			}
		}

		/// <summary>A GameObject outside the scene (a prefab template): no messages, not found by Find.</summary>
		internal static GameObject CreateAsset(string name)
		{
			GameObject go = new GameObject(name, true);
			go.isAsset = true;
			go.constructing = false;
			return go;
		}

		internal IEnumerable<Component> AllComponents
		{
			get { return components.ToArray(); }
		}

		public Transform transform
		{
			get { return ownTransform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag
		{
			get { return ownTag; }
			// Any string is taken as a tag, and null becomes "Untagged", in this stub; Unity
			// throws for a tag that is not defined in the project.
			set { ownTag = value ?? "Untagged"; }
		}

		/// <summary>
		/// Any int is stored here; Unity allows only layers 0 to 31 and reports an error for other
		/// values.
		/// </summary>
		public int layer { get; set; }

		public bool activeSelf
		{
			get { return selfActive; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !selfActive)
				{
					return false;
				}
				Transform parent = ownTransform.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (selfActive == value || destroyed)
			{
				return;
			}
			selfActive = value;
			RefreshTree();
		}

		internal void SetActiveSilently(bool value)
		{
			selfActive = value;
		}

		/// <summary>Sends Awake, OnEnable and OnDisable where the tree's active state asks for them.</summary>
		internal void RefreshTree()
		{
			if (constructing || isAsset || destroyed)
			{
				return;
			}
			bool activeNow = activeInHierarchy;
			foreach (Component c in components.ToArray())
			{
				if (!c.destroyed && !destroyed)
				{
					c.RefreshState(activeNow && activeInHierarchy);
				}
			}
			foreach (Transform child in ownTransform.Children)
			{
				child.gameObject.RefreshTree();
			}
		}

		/// <summary>Ends Instantiate's construction: the tree joins the scene and gets its messages.</summary>
		internal void FinishConstruction()
		{
			Join();
			RefreshTree();
		}

		private void Join()
		{
			constructing = false;
			Scene.Register(this);
			foreach (Component c in components)
			{
				Scene.Register(c);
			}
			foreach (Transform child in ownTransform.Children)
			{
				child.gameObject.Join();
			}
		}

		/// <summary>Marks the tree as part of an asset and takes it out of the scene.</summary>
		internal void BecomeAsset()
		{
			isAsset = true;
			Scene.Unregister(this);
			foreach (Transform child in ownTransform.Children)
			{
				child.gameObject.BecomeAsset();
			}
		}

		internal Component AddComponentSilently(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			return c;
		}

		public Component AddComponent(Type type)
		{
			Component c = AddComponentSilently(type);
			if (!constructing && !isAsset)
			{
				Scene.Register(c);
				c.RefreshState(activeInHierarchy);
			}
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public T[] GetComponentsInChildren<T>()
		{
			return Collect<T>(typeof(T), true, false).ToArray();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return Collect<T>(typeof(T), true, includeInactive).ToArray();
		}

		private List<T> Collect<T>(Type type, bool children, bool includeInactive)
		{
			List<T> found = new List<T>();
			Collect(type, children, includeInactive, found);
			return found;
		}

		private void Collect<T>(Type type, bool children, bool includeInactive, List<T> found)
		{
			if (children && !includeInactive && !activeInHierarchy && !isAsset)
			{
				return;
			}
			foreach (Component c in components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c))
				{
					found.Add((T)(object)c);
				}
			}
			if (children)
			{
				foreach (Transform child in ownTransform.Children)
				{
					child.gameObject.Collect(type, true, includeInactive, found);
				}
			}
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		public AudioSource audio
		{
			get { return GetComponent<AudioSource>(); }
		}

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		public Light light
		{
			get { return GetComponent<Light>(); }
		}

		public ParticleSystem particleSystem
		{
			get { return GetComponent<ParticleSystem>(); }
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		/// <summary>Calls the method of that name on every script of this object.</summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			int received = activeInHierarchy ? Messages.Send(this, methodName, value) : 0;
			if (received == 0 && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		/// <summary>The active object of that name, or at that path ("A/B", "/Root/Child").</summary>
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string rootName = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject go in Scene.Objects)
				{
					if (go.ownTransform.parent != null || go.name != rootName || !go.activeInHierarchy)
					{
						continue;
					}
					Transform found = slash < 0 ? go.ownTransform : go.ownTransform.Find(path.Substring(slash + 1));
					if (found != null && found.gameObject.activeInHierarchy)
					{
						return found.gameObject;
					}
				}
				return null;
			}
			foreach (GameObject go in Scene.Objects)
			{
				if (go.name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined just gives null in this stub, unlike Unity, which throws; the
		/// same goes for FindGameObjectsWithTag, which gives an empty array here.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in Scene.Objects)
			{
				if (go.ownTag == tag && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Scene.Objects)
			{
				if (go.ownTag == tag && go.activeInHierarchy)
				{
					found.Add(go);
				}
			}
			return found.ToArray();
		}

		/// <summary>Destroys the tree now: OnDisable to its scripts, then OnDestroy, parents before children.</summary>
		internal void DestroyTree()
		{
			if (destroyed)
			{
				return;
			}
			List<GameObject> tree = new List<GameObject>();
			CollectTree(tree);
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour mb && mb.enableSent && !mb.destroyed)
					{
						mb.enableSent = false;
						Messages.Call(mb, "OnDisable");
					}
				}
			}
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.components.ToArray())
				{
					if (!(c is Transform))
					{
						go.DestroyComponent(c);
					}
				}
			}
			if (ownTransform.parent != null)
			{
				ownTransform.Detach();
			}
			foreach (GameObject go in tree)
			{
				go.destroyed = true;
				go.ownTransform.destroyed = true;
				Scene.Unregister(go);
			}
		}

		private void CollectTree(List<GameObject> tree)
		{
			tree.Add(this);
			foreach (Transform child in ownTransform.Children)
			{
				child.gameObject.CollectTree(tree);
			}
		}

		internal void DestroyComponent(Component c)
		{
			if (c is Transform)
			{
				DestroyTree();
				return;
			}
			if (c.destroyed)
			{
				return;
			}
			if (c is MonoBehaviour mb)
			{
				if (mb.enableSent)
				{
					mb.enableSent = false;
					Messages.Call(mb, "OnDisable");
				}
				if (mb.awoken)
				{
					Messages.Call(mb, "OnDestroy");
				}
				mb.StopAllCoroutines();
				Host.Scripts.Remove(mb);
			}
			c.OnEngineDestroy();
			c.destroyed = true;
			components.Remove(c);
			Scene.Unregister(c);
		}
	}
}
