// Stand-in for the Unity engine (UnityEngine): renderers, materials, shaders, textures, lights and the
// render, quality and device settings. Plain: nothing is drawn; values are stored and read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Draws an object with its materials; here it keeps the materials, the enabled flag and a box for bounds.</summary>
	public class Renderer : Component
	{
		private bool isEnabled = true;
		private Material[] slots = new Material[0];
		private HashSet<Material> ownInstances = new HashSet<Material>();

		/// <summary>Stand-in only: centre of the drawn mesh in local space (default the origin).</summary>
		public Vector3 localCenter = Vector3.zero;

		/// <summary>Stand-in only: size of the drawn mesh in local space (default a unit box).</summary>
		public Vector3 localSize = Vector3.one;

		/// <summary>Whether the renderer draws; a disabled renderer is never visible.</summary>
		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		/// <summary>The first material as assigned (no copy is made).</summary>
		public Material sharedMaterial
		{
			get { return slots.Length == 0 ? null : slots[0]; }
			set
			{
				if (slots.Length == 0)
				{
					slots = new Material[1];
				}
				slots[0] = value;
			}
		}

		/// <summary>The materials as assigned (a new array; the materials themselves are not copied).</summary>
		public Material[] sharedMaterials
		{
			get { return (Material[])slots.Clone(); }
			set { slots = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		/// <summary>The first material; the first get makes this renderer its own copy, as Unity does.</summary>
		public Material material
		{
			get
			{
				if (slots.Length == 0)
				{
					return null;
				}
				return OwnSlot(0);
			}
			set { sharedMaterial = value; }
		}

		/// <summary>All materials, each made this renderer's own copy on first get.</summary>
		public Material[] materials
		{
			get
			{
				Material[] result = new Material[slots.Length];
				for (int i = 0; i < slots.Length; i++)
				{
					result[i] = OwnSlot(i);
				}
				return result;
			}
			set { sharedMaterials = value; }
		}

		private Material OwnSlot(int index)
		{
			Material m = slots[index];
			if (m == null)
			{
				return null;
			}
			if (!ownInstances.Contains(m))
			{
				Material copy = new Material(m);
				copy.name = m.name.EndsWith(" (Instance)") ? m.name : m.name + " (Instance)";
				slots[index] = copy;
				ownInstances.Add(copy);
				m = copy;
			}
			return m;
		}

		/// <summary>The world box: local centre through the transform, local size times lossyScale (rotation is not applied).</summary>
		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				if (t == null)
				{
					return new Bounds(localCenter, localSize);
				}
				Vector3 scale = t.lossyScale;
				Vector3 size = new Vector3(Math.Abs(localSize.x * scale.x), Math.Abs(localSize.y * scale.y), Math.Abs(localSize.z * scale.z));
				return new Bounds(t.TransformPoint(localCenter), size);
			}
		}

		/// <summary>True when the renderer is enabled, its object active and some enabled camera's frustum holds its bounds.</summary>
		public bool isVisible
		{
			get
			{
				if (!isEnabled || gameObject == null || !gameObject.activeInHierarchy)
				{
					return false;
				}
				return Camera.IsVisible(bounds);
			}
		}

		internal override void CopyFrom(Component source, Func<object, object> remap)
		{
			base.CopyFrom(source, remap);
			// The copy shares the source's current materials but owns none of them yet.
			ownInstances = new HashSet<Material>();
		}
	}

	/// <summary>Renders a mesh (the usual renderer of a prefab).</summary>
	public class MeshRenderer : Renderer
	{
	}

	/// <summary>Draws a line through stored points; nothing is drawn, the points and looks are kept.</summary>
	public class LineRenderer : Renderer
	{
		private Vector3[] positions = new Vector3[2];

		/// <summary>Whether the points are in world space (else local to the transform).</summary>
		public bool useWorldSpace = true;

		public float startWidth = 1f;
		public float endWidth = 1f;

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= positions.Length)
			{
				Debug.LogError("LineRenderer.SetPosition index out of bounds!");
				return;
			}
			positions[index] = position;
		}

		internal override void CopyFrom(Component source, Func<object, object> remap)
		{
			base.CopyFrom(source, remap);
			positions = (Vector3[])((LineRenderer)source).positions.Clone();
		}
	}

	/// <summary>A shader, known by name; nothing is compiled.</summary>
	public sealed class Shader : Object
	{
		private static readonly Dictionary<string, Shader> byName = new Dictionary<string, Shader>();

		public Shader(string name)
		{
			this.name = name;
		}

		/// <summary>The shader of that name (the same object for the same name).</summary>
		public static Shader Find(string name)
		{
			if (name == null)
			{
				return null;
			}
			Shader shader;
			if (!byName.TryGetValue(name, out shader) || !shader)
			{
				shader = new Shader(name);
				byName[name] = shader;
			}
			return shader;
		}

		/// <summary>Nothing to warm up here.</summary>
		public static void WarmupAllShaders()
		{
		}
	}

	/// <summary>An image; only its name is kept.</summary>
	public class Texture : Object
	{
	}

	/// <summary>A 2D image; a blank placeholder.</summary>
	public class Texture2D : Texture
	{
		public Texture2D()
		{
		}
	}

	/// <summary>A shader with its property values (colours, floats, vectors, textures and their offsets/scales).</summary>
	public class Material : Object
	{
		private const string MainColor = "_Color";
		private const string MainTex = "_MainTex";

		private Dictionary<string, Color> colors = new Dictionary<string, Color>();
		private Dictionary<string, float> floats = new Dictionary<string, float>();
		private Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		private Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		private Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		private Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

		/// <summary>A blank material (placeholder asset): white, no shader.</summary>
		public Material()
		{
			colors[MainColor] = Color.white;
		}

		public Material(Shader shader)
			: this()
		{
			this.shader = shader;
		}

		/// <summary>A copy of another material: its shader and every property value.</summary>
		public Material(Material source)
		{
			if (source == null)
			{
				colors[MainColor] = Color.white;
				return;
			}
			name = source.name;
			shader = source.shader;
			renderQueue = source.renderQueue;
			CopyValues(source);
		}

		private void CopyValues(Material source)
		{
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			vectors = new Dictionary<string, Vector4>(source.vectors);
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
		}

		internal override Object CloneAsset()
		{
			Material copy = (Material)base.CloneAsset();
			copy.CopyValues(this);
			return copy;
		}

		public Shader shader { get; set; }

		public int renderQueue { get; set; } = -1;

		/// <summary>The main colour (the "_Color" property).</summary>
		public Color color
		{
			get { return GetColor(MainColor); }
			set { SetColor(MainColor, value); }
		}

		/// <summary>The main texture (the "_MainTex" property).</summary>
		public Texture mainTexture
		{
			get { return GetTexture(MainTex); }
			set { SetTexture(MainTex, value); }
		}

		public Vector2 mainTextureOffset
		{
			get { return GetTextureOffset(MainTex); }
			set { SetTextureOffset(MainTex, value); }
		}

		public void SetColor(string propertyName, Color value)
		{
			colors[propertyName] = value;
		}

		public Color GetColor(string propertyName)
		{
			Color c;
			if (colors.TryGetValue(propertyName, out c))
			{
				return c;
			}
			Vector4 v;
			if (vectors.TryGetValue(propertyName, out v))
			{
				return new Color(v.x, v.y, v.z, v.w);
			}
			return new Color(0f, 0f, 0f, 0f);
		}

		public void SetFloat(string propertyName, float value)
		{
			floats[propertyName] = value;
		}

		public float GetFloat(string propertyName)
		{
			float f;
			return floats.TryGetValue(propertyName, out f) ? f : 0f;
		}

		public void SetVector(string propertyName, Vector4 value)
		{
			vectors[propertyName] = value;
		}

		public void SetTexture(string propertyName, Texture value)
		{
			textures[propertyName] = value;
		}

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return textures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			offsets[propertyName] = offset;
		}

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 v;
			return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
		}
	}

	/// <summary>3D text; the text is stored.</summary>
	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	/// <summary>A light; it lights nothing here.</summary>
	public class Light : Behaviour
	{
	}

	/// <summary>A camera's own sky.</summary>
	public class Skybox : Behaviour
	{
	}

	/// <summary>The scene's render settings, stored.</summary>
	public static class RenderSettings
	{
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	/// <summary>The quality levels (Unity's default six) and the current one.</summary>
	public static class QualitySettings
	{
		private static readonly string[] levelNames = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		private static int level = 3;

		public static int GetQualityLevel()
		{
			return level;
		}

		/// <summary>Sets the level, clamped to the known levels.</summary>
		public static void SetQualityLevel(int index)
		{
			SetQualityLevel(index, true);
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			if (index < 0)
			{
				index = 0;
			}
			if (index >= levelNames.Length)
			{
				index = levelNames.Length - 1;
			}
			level = index;
		}
	}

	/// <summary>Facts about this machine.</summary>
	public static class SystemInfo
	{
		private static string uniqueId;

		/// <summary>A stable id for this machine and user, built from the machine and user names (hashed).</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (uniqueId == null)
				{
					string seed = Environment.MachineName + "/" + Environment.UserName;
					byte[] hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(seed));
					uniqueId = Convert.ToHexString(hash).ToLowerInvariant();
				}
				return uniqueId;
			}
		}

		public static int processorCount
		{
			get { return Environment.ProcessorCount; }
		}

		/// <summary>Memory available to this process in megabytes.</summary>
		public static int systemMemorySize
		{
			get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
		}
	}

	/// <summary>Immediate-mode GUI; nothing is drawn and no control is ever clicked.</summary>
	public static class GUI
	{
		/// <summary>Draws nothing; a button here is never pressed, so false.</summary>
		public static bool Button(Rect position, string text)
		{
			return false;
		}
	}

	/// <summary>Editor gizmos; nothing is drawn.</summary>
	public static class Gizmos
	{
		public static void DrawWireSphere(Vector3 center, float radius)
		{
		}
	}

	/// <summary>How a camera sorts transparent objects.</summary>
	public enum TransparencySortMode
	{
		Default,
		Orthographic
	}
}
