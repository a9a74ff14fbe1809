// Stand-in for the Unity engine (UnityEngine): Resources, TextAsset, ScriptableObject. Plain: assets are read
// from the files under <AppContext.BaseDirectory>/Resources/:
// .xml/.txt/.json files become TextAssets, .prefab.json files become prefab templates (see the contract).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>Loads assets (text files and prefabs) by their path below the Resources folder, without extension.</summary>
	public static class Resources
	{
		internal const string PrefabExtension = ".prefab.json";
		static readonly string[] TextExtensions = { ".xml", ".txt", ".json" };

		// Loaded assets by full file path: a path loaded twice gives the same object.
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.Ordinal);

		// Prefab files that failed to parse (logged once; they load as null).
		static readonly HashSet<string> broken = new HashSet<string>(StringComparer.Ordinal);

		/// <summary>The folder assets are read from: Resources/ next to the program.</summary>
		internal static string RootFolder
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		/// <summary>The asset at path (a prefab template or a TextAsset), or null.</summary>
		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		/// <summary>The asset at path that is (or, for a component type, whose prefab root has) the type, or null.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null)
			{
				return null;
			}
			Type type = systemTypeInstance ?? typeof(Object);
			string relative = Normalize(path);
			if (WantsPrefab(type))
			{
				string file = ResolveFile(relative + PrefabExtension);
				if (file != null)
				{
					GameObject prefab = LoadPrefabFile(file, relative);
					Object result = PrefabAs(prefab, type);
					if (result != null)
					{
						return result;
					}
				}
			}
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				foreach (string extension in TextExtensions)
				{
					if (relative.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase) && extension == ".json")
					{
						continue;
					}
					string file = ResolveFile(relative + extension);
					if (file != null)
					{
						return LoadTextFile(file);
					}
				}
			}
			return null;
		}

		/// <summary>Every asset of the type in the folder and its subfolders, ordered by path; the array's runtime type is the type's array.</summary>
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			List<Object> found = new List<Object>();
			string folder = ResolveDirectory(Normalize(path ?? ""));
			if (folder != null)
			{
				List<string> files = Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories).ToList();
				files.Sort(StringComparer.Ordinal);
				string root = Path.GetFullPath(RootFolder);
				foreach (string file in files)
				{
					string fileName = Path.GetFileName(file);
					if (fileName.EndsWith(PrefabExtension, StringComparison.OrdinalIgnoreCase))
					{
						if (WantsPrefab(type))
						{
							string relative = Path.GetRelativePath(root, file).Replace('\\', '/');
							relative = relative.Substring(0, relative.Length - PrefabExtension.Length);
							Object result = PrefabAs(LoadPrefabFile(file, relative), type);
							if (result != null)
							{
								found.Add(result);
							}
						}
					}
					else if (IsTextFile(fileName) && type.IsAssignableFrom(typeof(TextAsset)))
					{
						found.Add(LoadTextFile(file));
					}
				}
			}
			Object[] array = (Object[])Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
			{
				array[i] = found[i];
			}
			return array;
		}

		/// <summary>Does nothing (assets stay loaded); the operation is already done.</summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			// Unloads nothing and returns an operation already marked done. Unity instead frees
			// assets that are no longer referenced and finishes the operation later. Here, every
			// asset loaded through this class stays in the loaded cache for the life of the
			// process.
			return CompletedOperation();
		}

		static AsyncOperation CompletedOperation()
		{
			AsyncOperation operation = new AsyncOperation();
			operation.isDone = true;
			return operation;
		}

		static bool WantsPrefab(Type type)
		{
			return type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type) || type.IsInterface;
		}

		static Object PrefabAs(GameObject prefab, Type type)
		{
			if (prefab == null)
			{
				return null;
			}
			if (type.IsAssignableFrom(typeof(GameObject)))
			{
				return prefab;
			}
			return prefab.GetComponent(type);
		}

		static bool IsTextFile(string fileName)
		{
			foreach (string extension in TextExtensions)
			{
				if (fileName.EndsWith(extension, StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}
			return false;
		}

		static string Normalize(string path)
		{
			return path.Replace('\\', '/').Trim().Trim('/');
		}

		/// <summary>The full path of the file at the relative path below the root; exact case first, then any case.</summary>
		internal static string ResolveFile(string relative)
		{
			string root = RootFolder;
			string exact = Path.Combine(root, relative);
			if (File.Exists(exact))
			{
				return Path.GetFullPath(exact);
			}
			string[] parts = relative.Split('/');
			string current = root;
			for (int i = 0; i < parts.Length; i++)
			{
				if (!Directory.Exists(current))
				{
					return null;
				}
				bool last = i == parts.Length - 1;
				IEnumerable<string> entries = last ? Directory.EnumerateFiles(current) : Directory.EnumerateDirectories(current);
				string match = null;
				foreach (string entry in entries)
				{
					if (string.Equals(Path.GetFileName(entry), parts[i], StringComparison.OrdinalIgnoreCase))
					{
						match = entry;
						break;
					}
				}
				if (match == null)
				{
					return null;
				}
				current = match;
			}
			return Path.GetFullPath(current);
		}

		static string ResolveDirectory(string relative)
		{
			string root = RootFolder;
			if (relative.Length == 0)
			{
				return Directory.Exists(root) ? root : null;
			}
			string exact = Path.Combine(root, relative);
			if (Directory.Exists(exact))
			{
				return exact;
			}
			string current = root;
			foreach (string part in relative.Split('/'))
			{
				if (!Directory.Exists(current))
				{
					return null;
				}
				string match = null;
				foreach (string entry in Directory.EnumerateDirectories(current))
				{
					if (string.Equals(Path.GetFileName(entry), part, StringComparison.OrdinalIgnoreCase))
					{
						match = entry;
						break;
					}
				}
				if (match == null)
				{
					return null;
				}
				current = match;
			}
			return current;
		}

		static TextAsset LoadTextFile(string file)
		{
			Object cached;
			if (loaded.TryGetValue(file, out cached))
			{
				return (TextAsset)cached;
			}
			byte[] bytes = File.ReadAllBytes(file);
			string name = Path.GetFileNameWithoutExtension(file);
			TextAsset asset = new TextAsset(name, bytes);
			loaded[file] = asset;
			return asset;
		}

		static GameObject LoadPrefabFile(string file, string resourcePath)
		{
			Object cached;
			if (loaded.TryGetValue(file, out cached))
			{
				return (GameObject)cached;
			}
			if (broken.Contains(file))
			{
				return null;
			}
			string fileName = Path.GetFileName(file);
			string defaultName = fileName.Substring(0, fileName.Length - PrefabExtension.Length);
			try
			{
				var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
				using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(file), options))
				{
					PrefabBuilder builder = new PrefabBuilder(resourcePath);
					// The template is cached before its fields are set, so a prefab may refer to itself.
					return builder.Build(document.RootElement, defaultName, root => loaded[file] = root);
				}
			}
			catch (JsonException e)
			{
				Debug.LogError("Resources: prefab " + resourcePath + " is not valid JSON: " + e.Message);
				loaded.Remove(file);
				broken.Add(file);
				return null;
			}
		}
	}

	/// <summary>Builds a prefab template (an asset GameObject tree) from the prefab JSON format of the contract.</summary>
	internal sealed class PrefabBuilder
	{
		const BindingFlags PublicInstance = BindingFlags.Public | BindingFlags.Instance;
		const BindingFlags DeclaredInstance = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;

		// Blank assets by type and name, so the same name gives the same asset across prefabs.
		static readonly Dictionary<string, Object> blankAssets = new Dictionary<string, Object>(StringComparer.Ordinal);

		readonly string resourcePath;
		readonly Dictionary<string, GameObject> nodes = new Dictionary<string, GameObject>(StringComparer.Ordinal);
		readonly List<KeyValuePair<object, JsonElement>> pendingFields = new List<KeyValuePair<object, JsonElement>>();
		readonly List<KeyValuePair<GameObject, bool>> activeStates = new List<KeyValuePair<GameObject, bool>>();

		internal PrefabBuilder(string resourcePath)
		{
			this.resourcePath = resourcePath;
		}


		/// <summary>Builds the tree and its components, calls registered(root), then sets every field (refs see the whole tree).</summary>
		internal GameObject Build(JsonElement rootElement, string defaultName, Action<GameObject> registered)
		{
			if (rootElement.ValueKind != JsonValueKind.Object)
			{
				throw new JsonException("the prefab must be a JSON object");
			}
			GameObject root = BuildNode(rootElement, null, "", defaultName);
			registered(root);
			foreach (KeyValuePair<object, JsonElement> pending in pendingFields)
			{
				foreach (JsonProperty property in pending.Value.EnumerateObject())
				{
					SetMember(pending.Key, property.Name, property.Value);
				}
			}
			foreach (KeyValuePair<GameObject, bool> state in activeStates)
			{
				if (!state.Value)
				{
					state.Key.SetActive(false);
				}
			}
			return root;
		}

		GameObject BuildNode(JsonElement element, Transform parent, string path, string defaultName)
		{
			string name = GetString(element, "name") ?? defaultName;
			GameObject go = GameObject.CreateAsset(name);
			Transform t = go.transform;
			if (parent != null)
			{
				t.SetParent(parent, false);
			}
			JsonElement value;
			if (element.TryGetProperty("tag", out value) && value.ValueKind == JsonValueKind.String)
			{
				go.tag = value.GetString();
			}
			if (element.TryGetProperty("layer", out value))
			{
				go.layer = ReadLayer(value);
			}
			if (element.TryGetProperty("position", out value))
			{
				t.localPosition = (Vector3)Convert(value, typeof(Vector3));
			}
			if (element.TryGetProperty("rotation", out value))
			{
				t.localRotation = (Quaternion)Convert(value, typeof(Quaternion));
			}
			if (element.TryGetProperty("scale", out value))
			{
				t.localScale = (Vector3)Convert(value, typeof(Vector3));
			}
			if (!nodes.ContainsKey(path))
			{
				nodes[path] = go;
			}
			bool active = true;
			if (element.TryGetProperty("active", out value) && value.ValueKind == JsonValueKind.False)
			{
				active = false;
			}
			activeStates.Add(new KeyValuePair<GameObject, bool>(go, active));

			if (element.TryGetProperty("components", out value) && value.ValueKind == JsonValueKind.Array)
			{
				foreach (JsonElement componentElement in value.EnumerateArray())
				{
					string typeName = GetString(componentElement, "type");
					Type type = typeName == null ? null : ResourceTypeLookup.FindComponentType(typeName);
					if (type == null)
					{
						Debug.LogError("Resources: prefab " + resourcePath + ": unknown component type '" + typeName + "' on " + (path.Length == 0 ? name : path));
						continue;
					}
					Component component = type == typeof(Transform) ? t : go.AddComponent(type);
					JsonElement fields;
					if (component != null && componentElement.TryGetProperty("fields", out fields) && fields.ValueKind == JsonValueKind.Object)
					{
						pendingFields.Add(new KeyValuePair<object, JsonElement>(component, fields));
					}
				}
			}
			if (element.TryGetProperty("children", out value) && value.ValueKind == JsonValueKind.Array)
			{
				foreach (JsonElement childElement in value.EnumerateArray())
				{
					string childName = GetString(childElement, "name") ?? "GameObject";
					BuildNode(childElement, t, path.Length == 0 ? childName : path + "/" + childName, childName);
				}
			}
			return go;
		}

		static string GetString(JsonElement element, string key)
		{
			JsonElement value;
			if (element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out value) && value.ValueKind == JsonValueKind.String)
			{
				return value.GetString();
			}
			return null;
		}

		int ReadLayer(JsonElement value)
		{
			if (value.ValueKind == JsonValueKind.Number)
			{
				return value.GetInt32();
			}
			if (value.ValueKind == JsonValueKind.String)
			{
				MethodInfo nameToLayer = typeof(Object).Assembly.GetType("UnityEngine.LayerMask")?.GetMethod("NameToLayer", new[] { typeof(string) });
				if (nameToLayer != null)
				{
					int layer = (int)nameToLayer.Invoke(null, new object[] { value.GetString() });
					if (layer >= 0)
					{
						return layer;
					}
				}
				Debug.LogError("Resources: prefab " + resourcePath + ": unknown layer '" + value.GetString() + "'");
			}
			return 0;
		}

		/// <summary>Sets a field or property of target from the JSON value: public field, public property, then non-public field.</summary>
		void SetMember(object target, string memberName, JsonElement value)
		{
			Type type = target.GetType();
			try
			{
				FieldInfo publicField = type.GetField(memberName, PublicInstance);
				if (publicField != null && !publicField.IsInitOnly && !publicField.IsLiteral)
				{
					publicField.SetValue(target, Convert(value, publicField.FieldType));
					return;
				}
				PropertyInfo property = FindProperty(type, memberName);
				if (property != null)
				{
					property.SetValue(target, Convert(value, property.PropertyType));
					return;
				}
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					FieldInfo field = t.GetField(memberName, DeclaredInstance);
					if (field != null && !field.IsLiteral && !field.IsInitOnly)
					{
						field.SetValue(target, Convert(value, field.FieldType));
						return;
					}
				}
				Debug.LogError("Resources: prefab " + resourcePath + ": " + type.Name + " has no field or settable property '" + memberName + "'");
			}
			catch (Exception e) when (e is FormatException || e is InvalidOperationException || e is ArgumentException || e is OverflowException || e is InvalidCastException || e is TargetInvocationException || e is KeyNotFoundException || e is MissingMethodException)
			{
				Exception shown = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
				Debug.LogError("Resources: prefab " + resourcePath + ": cannot set " + type.Name + "." + memberName + ": " + shown.Message);
			}
		}

		static PropertyInfo FindProperty(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				PropertyInfo property = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				if (property != null && property.GetIndexParameters().Length == 0)
				{
					if (property.CanWrite && property.GetSetMethod() != null)
					{
						return property;
					}
					return null;
				}
			}
			return null;
		}

		/// <summary>The JSON value converted to the type (see the contract's prefab format).</summary>
		object Convert(JsonElement value, Type type)
		{
			if (value.ValueKind == JsonValueKind.Null || value.ValueKind == JsonValueKind.Undefined)
			{
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			}
			Type nullable = Nullable.GetUnderlyingType(type);
			if (nullable != null)
			{
				return Convert(value, nullable);
			}
			if (value.ValueKind == JsonValueKind.Object && (typeof(Object).IsAssignableFrom(type) || type == typeof(object) || type.IsInterface))
			{
				return ConvertReference(value, type);
			}
			if (type == typeof(string))
			{
				return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
			}
			if (type == typeof(bool))
			{
				switch (value.ValueKind)
				{
					case JsonValueKind.True:
						return true;
					case JsonValueKind.False:
						return false;
					case JsonValueKind.Number:
						return value.GetDouble() != 0.0;
					case JsonValueKind.String:
						return bool.Parse(value.GetString());
				}
				throw new FormatException("expected a bool, got " + value.ValueKind);
			}
			if (type.IsEnum)
			{
				if (value.ValueKind == JsonValueKind.String)
				{
					return Enum.Parse(type, value.GetString());
				}
				if (value.ValueKind == JsonValueKind.Number)
				{
					return Enum.ToObject(type, value.GetInt64());
				}
				throw new FormatException("expected an enum name, got " + value.ValueKind);
			}
			if (type.IsPrimitive || type == typeof(decimal))
			{
				return ConvertNumber(value, type);
			}
			if (type == typeof(Quaternion) && value.ValueKind == JsonValueKind.Array && value.GetArrayLength() == 3)
			{
				float[] e = ReadFloats(value);
				return Quaternion.Euler(e[0], e[1], e[2]);
			}
			if (type.IsArray)
			{
				Type elementType = type.GetElementType();
				if (value.ValueKind != JsonValueKind.Array)
				{
					throw new FormatException("expected an array for " + type.Name);
				}
				Array array = Array.CreateInstance(elementType, value.GetArrayLength());
				int i = 0;
				foreach (JsonElement item in value.EnumerateArray())
				{
					array.SetValue(Convert(item, elementType), i++);
				}
				return array;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type elementType = type.GetGenericArguments()[0];
				if (value.ValueKind != JsonValueKind.Array)
				{
					throw new FormatException("expected an array for List<" + elementType.Name + ">");
				}
				IList list = (IList)Activator.CreateInstance(type);
				foreach (JsonElement item in value.EnumerateArray())
				{
					list.Add(Convert(item, elementType));
				}
				return list;
			}
			if (value.ValueKind == JsonValueKind.Array)
			{
				return ConstructFromNumbers(value, type);
			}
			if (value.ValueKind == JsonValueKind.Number)
			{
				// e.g. LayerMask from its int value.
				MethodInfo implicitFromInt = type.GetMethod("op_Implicit", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(int) }, null);
				if (implicitFromInt != null && implicitFromInt.ReturnType == type)
				{
					return implicitFromInt.Invoke(null, new object[] { value.GetInt32() });
				}
			}
			if (value.ValueKind == JsonValueKind.Object && !typeof(Object).IsAssignableFrom(type))
			{
				object instance = NewPlainInstance(type);
				foreach (JsonProperty property in value.EnumerateObject())
				{
					SetMember(instance, property.Name, property.Value);
				}
				return instance;
			}
			throw new FormatException("cannot make a " + type.Name + " from " + value.ValueKind);
		}

		static object ConvertNumber(JsonElement value, Type type)
		{
			if (value.ValueKind == JsonValueKind.String)
			{
				return System.Convert.ChangeType(double.Parse(value.GetString(), System.Globalization.CultureInfo.InvariantCulture), type, System.Globalization.CultureInfo.InvariantCulture);
			}
			if (value.ValueKind == JsonValueKind.True || value.ValueKind == JsonValueKind.False)
			{
				return System.Convert.ChangeType(value.ValueKind == JsonValueKind.True ? 1 : 0, type);
			}
			if (value.ValueKind != JsonValueKind.Number)
			{
				throw new FormatException("expected a number for " + type.Name + ", got " + value.ValueKind);
			}
			if (type == typeof(float))
			{
				return (float)value.GetDouble();
			}
			if (type == typeof(double))
			{
				return value.GetDouble();
			}
			if (type == typeof(decimal))
			{
				return value.GetDecimal();
			}
			if (type == typeof(char))
			{
				return (char)value.GetInt32();
			}
			long whole;
			if (value.TryGetInt64(out whole))
			{
				return System.Convert.ChangeType(whole, type, System.Globalization.CultureInfo.InvariantCulture);
			}
			return System.Convert.ChangeType(Math.Round(value.GetDouble()), type, System.Globalization.CultureInfo.InvariantCulture);
		}

		static float[] ReadFloats(JsonElement array)
		{
			float[] result = new float[array.GetArrayLength()];
			int i = 0;
			foreach (JsonElement item in array.EnumerateArray())
			{
				result[i++] = (float)(double)ConvertNumber(item, typeof(double));
			}
			return result;
		}

		/// <summary>A struct or class made by its constructor with as many number parameters as the array has items (Vector2/3/4, Color, Rect...).</summary>
		static object ConstructFromNumbers(JsonElement array, Type type)
		{
			int count = array.GetArrayLength();
			foreach (ConstructorInfo constructor in type.GetConstructors())
			{
				ParameterInfo[] parameters = constructor.GetParameters();
				if (parameters.Length != count || !parameters.All(p => p.ParameterType.IsPrimitive && p.ParameterType != typeof(bool)))
				{
					continue;
				}
				object[] args = new object[count];
				int i = 0;
				foreach (JsonElement item in array.EnumerateArray())
				{
					args[i] = ConvertNumber(item, parameters[i].ParameterType);
					i++;
				}
				return constructor.Invoke(args);
			}
			throw new FormatException("cannot make a " + type.Name + " from an array of " + count + " numbers");
		}

		static object NewPlainInstance(Type type)
		{
			if (type.IsValueType)
			{
				return Activator.CreateInstance(type);
			}
			if (type.IsAbstract || type.IsInterface)
			{
				throw new InvalidOperationException("cannot make an instance of the abstract type " + type.Name);
			}
			if (type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null) != null)
			{
				return Activator.CreateInstance(type, true);
			}
			// Like the engine's serializer: no constructor runs when the class has no parameterless one.
			return RuntimeHelpers.GetUninitializedObject(type);
		}

		/// <summary>{"ref": path[, "component": type]}, {"prefab": path}, {"asset": name} or {"clip": name, "length": L}.</summary>
		object ConvertReference(JsonElement value, Type type)
		{
			JsonElement key;
			if (value.TryGetProperty("ref", out key))
			{
				string path = key.ValueKind == JsonValueKind.String ? key.GetString().Trim('/') : "";
				GameObject target;
				if (!nodes.TryGetValue(path, out target))
				{
					throw new KeyNotFoundException("no object at path '" + path + "' in the prefab");
				}
				string componentName = GetString(value, "component");
				return ObjectAs(target, type, componentName);
			}
			if (value.TryGetProperty("prefab", out key))
			{
				string path = key.GetString();
				GameObject prefab = Resources.Load(path, typeof(GameObject)) as GameObject;
				if (prefab == null)
				{
					throw new KeyNotFoundException("no prefab at Resources path '" + path + "'");
				}
				return ObjectAs(prefab, type, GetString(value, "component"));
			}
			if (value.TryGetProperty("clip", out key))
			{
				float length = 0f;
				JsonElement lengthElement;
				if (value.TryGetProperty("length", out lengthElement))
				{
					length = (float)(double)ConvertNumber(lengthElement, typeof(double));
				}
				return Clip(type, key.GetString(), length);
			}
			if (value.TryGetProperty("asset", out key))
			{
				return BlankAsset(type, key.GetString());
			}
			throw new FormatException("expected {\"ref\"}, {\"prefab\"}, {\"asset\"} or {\"clip\"} for " + type.Name);
		}

		static object ObjectAs(GameObject go, Type type, string componentName)
		{
			if (componentName != null)
			{
				Type componentType = ResourceTypeLookup.FindComponentType(componentName);
				if (componentType == null)
				{
					throw new KeyNotFoundException("unknown component type '" + componentName + "'");
				}
				Component component = go.GetComponent(componentType);
				if (component == null)
				{
					throw new KeyNotFoundException(go.name + " has no " + componentName);
				}
				if (type.IsInstanceOfType(component))
				{
					return component;
				}
				if (type.IsAssignableFrom(typeof(GameObject)))
				{
					return go;
				}
				throw new InvalidCastException(componentName + " is not a " + type.Name);
			}
			if (type.IsAssignableFrom(typeof(GameObject)))
			{
				return go;
			}
			if (type == typeof(Transform))
			{
				return go.transform;
			}
			Component found = go.GetComponent(type);
			if (found == null)
			{
				throw new KeyNotFoundException(go.name + " has no " + type.Name);
			}
			return found;
		}

		/// <summary>An AudioClip or AnimationClip (by the field's type) with a name and a length in seconds.</summary>
		static object Clip(Type type, string name, float length)
		{
			Assembly engine = typeof(Object).Assembly;
			Type audioClip = engine.GetType("UnityEngine.AudioClip");
			Type animationClip = engine.GetType("UnityEngine.AnimationClip");
			Type clipType = null;
			if (animationClip != null && type == animationClip)
			{
				clipType = animationClip;
			}
			else if (audioClip != null && type.IsAssignableFrom(audioClip))
			{
				clipType = audioClip;
			}
			else if (animationClip != null && type.IsAssignableFrom(animationClip))
			{
				clipType = animationClip;
			}
			if (clipType == null)
			{
				throw new InvalidCastException("a clip does not fit a " + type.Name);
			}
			string key = clipType.FullName + "|" + name + "|" + length.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
			Object cached;
			if (blankAssets.TryGetValue(key, out cached))
			{
				return cached;
			}
			Object clip;
			ConstructorInfo withLength = clipType.GetConstructor(new[] { typeof(string), typeof(float) });
			if (withLength != null)
			{
				clip = (Object)withLength.Invoke(new object[] { name, length });
			}
			else
			{
				clip = CreateBlank(clipType, name);
				SetLength(clip, length);
			}
			clip.name = name;
			blankAssets[key] = clip;
			return clip;
		}

		static void SetLength(Object clip, float length)
		{
			for (Type t = clip.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				PropertyInfo property = t.GetProperty("length", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				if (property != null && property.PropertyType == typeof(float) && property.GetSetMethod(true) != null)
				{
					property.SetValue(clip, length);
					return;
				}
				foreach (string fieldName in new[] { "length", "clipLength", "<length>k__BackingField" })
				{
					FieldInfo field = t.GetField(fieldName, DeclaredInstance);
					if (field != null && field.FieldType == typeof(float))
					{
						field.SetValue(clip, length);
						return;
					}
				}
			}
			Debug.LogError("Resources: cannot set the length of " + clip.GetType().Name + " '" + clip.name + "'");
		}

		/// <summary>A blank asset of the type (Texture2D, Material, AudioClip, TextAsset...) with the name; the same name gives the same asset.</summary>
		static object BlankAsset(Type type, string name)
		{
			if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Object) || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
			{
				throw new InvalidCastException("{\"asset\"} needs a field of a concrete asset type, not " + type.Name);
			}
			string key = type.FullName + "|" + name;
			Object cached;
			if (blankAssets.TryGetValue(key, out cached))
			{
				return cached;
			}
			Object asset = CreateBlank(type, name);
			asset.name = name;
			blankAssets[key] = asset;
			return asset;
		}

		static Object CreateBlank(Type type, string name)
		{
			if (type == typeof(TextAsset))
			{
				return new TextAsset(name, "");
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				return ScriptableObject.CreateInstance(type);
			}
			// Try the constructors with the fewest parameters first: strings get the name, numbers small defaults,
			// engine objects blank assets of their own (a Material's Shader).
			ConstructorInfo[] constructors = type.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
				.Where(c => !c.GetParameters().Any(p => p.ParameterType == type || p.ParameterType.IsByRef))
				.OrderBy(c => c.IsPublic ? 0 : 1)
				.ThenBy(c => c.GetParameters().Length)
				.ToArray();
			Exception last = null;
			foreach (ConstructorInfo constructor in constructors)
			{
				ParameterInfo[] parameters = constructor.GetParameters();
				object[] args = new object[parameters.Length];
				bool usable = true;
				for (int i = 0; i < parameters.Length && usable; i++)
				{
					Type p = parameters[i].ParameterType;
					if (p == typeof(string))
					{
						args[i] = name;
					}
					else if (p == typeof(int))
					{
						args[i] = 1;
					}
					else if (p.IsPrimitive || p.IsEnum || p.IsValueType)
					{
						args[i] = Activator.CreateInstance(p);
					}
					else if (typeof(Object).IsAssignableFrom(p) && !p.IsAbstract && p != typeof(Object))
					{
						args[i] = TryBlank(p, name);
					}
					else if (parameters[i].IsOptional || !p.IsValueType)
					{
						args[i] = null;
					}
					else
					{
						usable = false;
					}
				}
				if (!usable)
				{
					continue;
				}
				try
				{
					return (Object)constructor.Invoke(args);
				}
				catch (TargetInvocationException e)
				{
					last = e.InnerException;
				}
			}
			throw new MissingMethodException("cannot make a blank " + type.Name + (last != null ? ": " + last.Message : ""));
		}

		static Object TryBlank(Type type, string name)
		{
			try
			{
				return (Object)BlankAsset(type, name);
			}
			catch (Exception e) when (e is MissingMethodException || e is InvalidCastException)
			{
				return null;
			}
		}
	}

	/// <summary>Finds game and engine types by name: the game's assemblies first, then UnityEngine.</summary>
	internal static class ResourceTypeLookup
	{
		static readonly Dictionary<string, Type> componentTypes = new Dictionary<string, Type>(StringComparer.Ordinal);
		static bool triedLoadingGame;

		internal static Type FindComponentType(string name)
		{
			return FindType(name, typeof(Component));
		}

		/// <summary>A type named name (simple or full name) that derives from baseType, or null.</summary>
		internal static Type FindType(string name, Type baseType)
		{
			string key = baseType.FullName + "|" + name;
			Type found;
			if (componentTypes.TryGetValue(key, out found))
			{
				return found;
			}
			found = Search(name, baseType);
			if (found == null && !triedLoadingGame)
			{
				triedLoadingGame = true;
				try
				{
					Assembly.Load(new AssemblyName("Game"));
				}
				catch (Exception e) when (e is FileNotFoundException || e is FileLoadException || e is BadImageFormatException)
				{
				}
				found = Search(name, baseType);
			}
			if (found != null)
			{
				componentTypes[key] = found;
			}
			return found;
		}

		static Type Search(string name, Type baseType)
		{
			Assembly engine = typeof(Object).Assembly;
			List<Assembly> assemblies = new List<Assembly>();
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (assembly == engine || assembly.IsDynamic)
				{
					continue;
				}
				string assemblyName = assembly.GetName().Name ?? "";
				if (assemblyName.StartsWith("System", StringComparison.Ordinal) || assemblyName.StartsWith("Microsoft", StringComparison.Ordinal) || assemblyName == "mscorlib" || assemblyName == "netstandard")
				{
					continue;
				}
				if (assemblyName == "Game")
				{
					assemblies.Insert(0, assembly);
				}
				else
				{
					assemblies.Add(assembly);
				}
			}
			assemblies.Add(engine);
			foreach (Assembly assembly in assemblies)
			{
				Type match = null;
				foreach (Type type in TypesOf(assembly))
				{
					if (type == null || !baseType.IsAssignableFrom(type) || type.IsGenericTypeDefinition)
					{
						continue;
					}
					if (type.FullName == name)
					{
						return type;
					}
					if (match == null && type.Name == name)
					{
						match = type;
					}
				}
				if (match != null)
				{
					return match;
				}
			}
			return null;
		}

		static Type[] TypesOf(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				return e.Types;
			}
		}
	}

	/// <summary>A text file from Resources (or a placeholder): its text and bytes.</summary>
	public class TextAsset : Object
	{
		/// <summary>
		/// These bytes exist only so that the text getter can decode them. This stub has no public
		/// bytes property, unlike Unity's TextAsset, which has one.
		/// </summary>
		readonly byte[] data;
		string decoded;

		/// <summary>A text asset with the name and the text.</summary>
		public TextAsset(string name, string text)
		{
			this.name = name ?? "";
			decoded = text ?? "";
			data = Encoding.UTF8.GetBytes(decoded);
		}

		internal TextAsset(string name, byte[] bytes)
		{
			this.name = name ?? "";
			data = bytes ?? new byte[0];
		}

		/// <summary>The content as text (UTF-8; a byte order mark is dropped).</summary>
		public string text
		{
			get
			{
				if (decoded == null)
				{
					int start = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
					decoded = Encoding.UTF8.GetString(data, start, data.Length - start);
				}
				return decoded;
			}
		}

		public override string ToString()
		{
			return text;
		}
	}

	/// <summary>Base of data objects that are not components.</summary>
	public class ScriptableObject : Object
	{
		/// <summary>A new instance of the type; its Awake and OnEnable run.</summary>
		public static ScriptableObject CreateInstance(Type type)
		{
			if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
			{
				throw new ArgumentException("CreateInstance needs a concrete ScriptableObject type.");
			}
			ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
			Invoke(instance, "Awake");
			Invoke(instance, "OnEnable");
			return instance;
		}

		static void Invoke(ScriptableObject instance, string methodName)
		{
			for (Type t = instance.GetType(); t != null && t != typeof(ScriptableObject); t = t.BaseType)
			{
				MethodInfo method = t.GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method != null)
				{
					method.Invoke(instance, null);
					return;
				}
			}
		}
	}
}
