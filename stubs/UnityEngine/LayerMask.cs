// Stand-in for the Unity engine (UnityEngine): LayerMask. Plain: layer names come from the project-settings
// data file Resources/ProjectSettings/Layers.txt (one "index name" line per layer), read once.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	/// <summary>A bit set of layers (bit 1 &lt;&lt; layer), with lookups between layer names and indices.</summary>
	public struct LayerMask
	{
		private int m_Mask;

		static string[] layerNames;
		static readonly object gate = new object();

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}

		/// <summary>The index of the named layer, or -1 when no layer has that name.</summary>
		public static int NameToLayer(string layerName)
		{
			if (layerName == null)
			{
				return -1;
			}
			string[] names = Names;
			for (int i = 0; i < names.Length; i++)
			{
				if (names[i] != null && names[i] == layerName)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>The file the layer names are read from.</summary>
		internal static string SettingsPath
		{
			get { return Path.Combine(Resources.RootFolder, "ProjectSettings", "Layers.txt"); }
		}

		// The 32 layer names (null where a layer is unnamed), read from the settings file on first use.
		static string[] Names
		{
			get
			{
				lock (gate)
				{
					if (layerNames == null)
					{
						layerNames = Load(SettingsPath);
					}
					return layerNames;
				}
			}
		}

		static string[] Load(string path)
		{
			string[] names = new string[32];
			if (!File.Exists(path))
			{
				Debug.LogError("LayerMask: layer settings file not found: " + path);
				return names;
			}
			foreach (string rawLine in File.ReadAllLines(path))
			{
				string line = rawLine.Trim();
				if (line.Length == 0 || line[0] == '#')
				{
					continue;
				}
				int space = line.IndexOf(' ');
				int index;
				if (space <= 0 || !int.TryParse(line.Substring(0, space), NumberStyles.Integer, CultureInfo.InvariantCulture, out index)
					|| index < 0 || index >= names.Length)
				{
					Debug.LogError("LayerMask: bad line in " + path + ": " + rawLine);
					continue;
				}
				string name = line.Substring(space + 1).Trim();
				if (name.Length > 0)
				{
					names[index] = name;
				}
			}
			return names;
		}
	}
}
