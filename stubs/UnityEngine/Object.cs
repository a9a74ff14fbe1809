// Stand-in for the Unity engine (UnityEngine): the base of every engine object, its null semantics,
// Destroy, Instantiate and the Find functions. Plain: nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Base of every engine object; a destroyed object compares equal to null.</summary>
	public partial class Object
	{
		private static int nextInstanceId = 1;
		private int instanceId = nextInstanceId++;
		private string objectName = string.Empty;
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public HideFlags hideFlags { get; set; }

		public int GetInstanceID()
		{
			// Ids here count up from 1 in creation order, while Unity gives negative ids to
			// objects created at runtime.
			return instanceId;
		}

		public override string ToString()
		{
			// This stub uses the short type name, so a GameObject prints as "Cube (GameObject)",
			// while Unity uses the full name, "Cube (UnityEngine.GameObject)".
			return name + " (" + GetType().Name + ")";
		}

		public override bool Equals(object other)
		{
			if (other == null)
			{
				return destroyed;
			}
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		internal static bool IsAlive(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static implicit operator bool(Object o)
		{
			return IsAlive(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aliveA = IsAlive(a);
			bool aliveB = IsAlive(b);
			// Two distinct destroyed objects compare equal here, since neither is alive. Unity
			// compares their instance ids when neither is a null reference, so there they differ.
			if (!aliveA || !aliveB)
			{
				return aliveA == aliveB;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		/// <summary>Destroys the object at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		/// <summary>Destroys the object after t seconds of game time (at the end of that frame).</summary>
		public static void Destroy(Object obj, float t)
		{
			if (!IsAlive(obj))
			{
				return;
			}
			Host.QueueDestroy(obj, Time.time + t);
		}

		internal static void DestroyNow(Object obj)
		{
			if (!IsAlive(obj))
			{
				return;
			}
			if (obj is GameObject go)
			{
				go.DestroyTree();
			}
			else if (obj is Transform t)
			{
				// Here a Transform passed to Destroy takes its whole GameObject tree with it,
				// while Unity refuses to destroy a Transform and logs an error.
				t.gameObject.DestroyTree();
			}
			else if (obj is Component c)
			{
				c.gameObject.DestroyComponent(c);
			}
			else
			{
				obj.destroyed = true;
			}
		}

		/// <summary>Keeps a root object (and its tree) across LoadLevel.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component c)
			{
				go = c.gameObject;
			}
			if (go != null)
			{
				// A target below the root marks its root here with no message, while Unity warns
				// that DontDestroyOnLoad only works for root GameObjects.
				go.transform.root.gameObject.keptOnLoad = true;
			}
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Scene.Find(type))
			{
				return o;
			}
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		/// <summary>Every live object of the type on active objects, as an array of that type.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>(Scene.Find(type));
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
			{
				result[i] = found[i];
			}
			return result;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return (T[])FindObjectsOfType(typeof(T));
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original, null, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Cloner.Clone(original, position, rotation);
		}

		/// <summary>A copy of an asset that has no GameObject (a material, a clip): its fields copied.</summary>
		internal virtual Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.instanceId = nextInstanceId++;
			return copy;
		}
	}

	/// <summary>Flags of an object; stored only.</summary>
	[Flags]
	public enum HideFlags
	{
		HideInHierarchy = 1,
	}

	/// <summary>Copies a whole object tree as Instantiate does.</summary>
	internal static class Cloner
	{
		private const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!Object.IsAlive(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject sourceRoot = original as GameObject;
			if (sourceRoot == null && original is Component component)
			{
				sourceRoot = component.gameObject;
			}
			if (sourceRoot == null)
			{
				Object asset = original.CloneAsset();
				asset.name = original.name + "(Clone)";
				return asset;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copyRoot = CopyTree(sourceRoot, null, map, pairs);
			Func<object, object> remap = o => o != null && map.TryGetValue(o, out object c) ? c : o;
			foreach (KeyValuePair<Component, Component> pair in pairs)
			{
				if (pair.Key.GetType().Assembly == typeof(Object).Assembly)
				{
					pair.Value.CopyFrom(pair.Key, remap);
				}
				else
				{
					CopySerializedFields(pair.Key, pair.Value, remap);
				}
				if (pair.Key is Behaviour behaviour)
				{
					((Behaviour)pair.Value).SetEnabledSilently(behaviour.enabled);
				}
			}
			copyRoot.name = sourceRoot.name + "(Clone)";
			if (position.HasValue)
			{
				copyRoot.transform.position = position.Value;
			}
			if (rotation.HasValue)
			{
				copyRoot.transform.rotation = rotation.Value;
			}
			copyRoot.FinishConstruction();
			if (original is Component)
			{
				return (Object)map[original];
			}
			return copyRoot;
		}

		private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject copy = new GameObject(source.name, true);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.SetActiveSilently(source.activeSelf);
			Transform t = copy.transform;
			if (parent != null)
			{
				t.AttachTo(parent);
			}
			t.CopyLocal(source.transform);
			foreach (Component c in source.AllComponents)
			{
				if (c is Transform)
				{
					continue;
				}
				Component added = copy.AddComponentSilently(c.GetType());
				map[c] = added;
				pairs.Add(new KeyValuePair<Component, Component>(c, added));
			}
			foreach (Transform child in source.transform.Children)
			{
				CopyTree(child.gameObject, t, map, pairs);
			}
			return copy;
		}

		/// <summary>Copies a script's serialized fields: public ones and those marked SerializeField.</summary>
		internal static void CopySerializedFields(object source, object target, Func<object, object> remap)
		{
			for (Type type = source.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(object) && type.Assembly != typeof(Object).Assembly; type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(InstanceFields))
				{
					if (!IsSerialized(field))
					{
						continue;
					}
					field.SetValue(target, CopyValue(field.GetValue(source), field.FieldType, remap));
				}
			}
		}

		private static bool IsSerialized(FieldInfo field)
		{
			if (field.IsInitOnly || field.IsLiteral || field.IsNotSerialized)
			{
				return false;
			}
			if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)
			{
				return false;
			}
			return IsSerializableType(field.FieldType);
		}

		private static bool IsSerializableType(Type type)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal))
			{
				return true;
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				return true;
			}
			// Nested containers pass here, such as a List of arrays or an array of Lists. Unity's
			// serializer does not serialize jagged arrays or nested container types.
			if (type.IsArray)
			{
				return type.GetArrayRank() == 1 && IsSerializableType(type.GetElementType());
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				return IsSerializableType(type.GetGenericArguments()[0]);
			}
			if (typeof(Delegate).IsAssignableFrom(type))
			{
				return false;
			}
			if (type.IsValueType)
			{
				return type.Assembly == typeof(Object).Assembly || type.IsSerializable;
			}
			return type.IsSerializable && !type.IsGenericType && !type.IsAbstract && !type.IsInterface;
		}

		/// <summary>A copy of one serialized value: engine objects remapped, collections and plain classes copied.</summary>
		internal static object CopyValue(object value, Type type, Func<object, object> remap)
		{
			if (value == null)
			{
				// A null array, List or plain serializable object stays null in the copy here,
				// while Unity's serializer gives the copy an empty array or List or a default
				// instance.
				return null;
			}
			if (value is Object)
			{
				return remap(value);
			}
			if (value is string || value.GetType().IsValueType)
			{
				return value;
			}
			if (value is Array array)
			{
				Type elementType = array.GetType().GetElementType();
				Array copy = Array.CreateInstance(elementType, array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), elementType, remap), i);
				}
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				Type elementType = value.GetType().GetGenericArguments()[0];
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
				{
					copy.Add(CopyValue(item, elementType, remap));
				}
				return copy;
			}
			if (value.GetType().IsSerializable && !(value is Delegate))
			{
				object copy = Activator.CreateInstance(value.GetType(), true);
				for (Type t = value.GetType(); t != null && t != typeof(object); t = t.BaseType)
				{
					foreach (FieldInfo field in t.GetFields(InstanceFields))
					{
						if (IsSerialized(field))
						{
							field.SetValue(copy, CopyValue(field.GetValue(value), field.FieldType, remap));
						}
					}
				}
				return copy;
			}
			return value;
		}

		/// <summary>The default copy of an engine component: every field, shallow, engine objects remapped.</summary>
		internal static void CopyAllFields(Component source, Component target, Func<object, object> remap)
		{
			for (Type type = source.GetType(); type != null && type != typeof(Component); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(InstanceFields))
				{
					if (field.IsLiteral || field.IsInitOnly && field.FieldType.IsValueType)
					{
						continue;
					}
					object value = field.GetValue(source);
					if (value is Object || value is Array || value is IList && value.GetType().IsGenericType)
					{
						value = CopyValue(value, field.FieldType, remap);
					}
					field.SetValue(target, value);
				}
			}
		}
	}
}
