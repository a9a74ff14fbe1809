// Stand-in for the Unity engine (UnityEngine): PlayerPrefs. Plain: values live in memory; Save writes them
// as JSON to PlayerPrefs.json in the data folder named by the environment variable UNITY_DATA_PATH
// (default: <temp>/game-data), read again at the first use after a start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>Saved key/value settings (int, float or string per key).</summary>
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.json";

		static Dictionary<string, object> values;

		/// <summary>The data folder: UNITY_DATA_PATH, or &lt;temp&gt;/game-data when unset.</summary>
		public static string DataFolder
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
				if (string.IsNullOrEmpty(path))
				{
					path = Path.Combine(Path.GetTempPath(), "game-data");
				}
				return path;
			}
		}

		/// <summary>The file Save writes.</summary>
		public static string FilePath
		{
			get { return Path.Combine(DataFolder, FileName); }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					values = ReadFile();
				}
				return values;
			}
		}

		/// <summary>The int stored under key, or defaultValue when there is none (or it is not an int).</summary>
		public static int GetInt(string key, int defaultValue)
		{
			object v;
			if (key != null && Values.TryGetValue(key, out v) && v is int)
			{
				return (int)v;
			}
			return defaultValue;
		}

		/// <summary>The int stored under key, or 0.</summary>
		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		/// <summary>Stores an int under key.</summary>
		public static void SetInt(string key, int value)
		{
			Values[CheckKey(key)] = value;
		}

		/// <summary>The string stored under key, or defaultValue when there is none (or it is not a string).</summary>
		public static string GetString(string key, string defaultValue)
		{
			object v;
			if (key != null && Values.TryGetValue(key, out v) && v is string)
			{
				return (string)v;
			}
			return defaultValue;
		}

		/// <summary>Stores a string under key.</summary>
		public static void SetString(string key, string value)
		{
			Values[CheckKey(key)] = value ?? "";
		}

		/// <summary>Removes every key.</summary>
		public static void DeleteAll()
		{
			Values.Clear();
		}

		/// <summary>Writes all values to the file in the data folder.</summary>
		public static void Save()
		{
			Dictionary<string, object> current = Values;
			var ints = new SortedDictionary<string, int>(StringComparer.Ordinal);
			var floats = new SortedDictionary<string, float>(StringComparer.Ordinal);
			var strings = new SortedDictionary<string, string>(StringComparer.Ordinal);
			foreach (var pair in current)
			{
				if (pair.Value is int)
				{
					ints[pair.Key] = (int)pair.Value;
				}
				else if (pair.Value is float)
				{
					floats[pair.Key] = (float)pair.Value;
				}
				else
				{
					strings[pair.Key] = (string)pair.Value;
				}
			}
			var file = new PrefsFile { ints = ints, floats = floats, strings = strings };
			string json = JsonSerializer.Serialize(file, new JsonSerializerOptions { WriteIndented = true, IncludeFields = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping, NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals });
			Directory.CreateDirectory(DataFolder);
			string target = FilePath;
			string temp = target + ".tmp";
			File.WriteAllText(temp, json);
			File.Move(temp, target, true);
		}

		/// <summary>Host ("restart"): drops the values in memory and reads the file again (unsaved changes are lost).</summary>
		public static void ReloadFromDisk()
		{
			values = ReadFile();
		}

		static string CheckKey(string key)
		{
			if (key == null)
			{
				throw new ArgumentNullException(nameof(key));
			}
			return key;
		}

		static Dictionary<string, object> ReadFile()
		{
			var result = new Dictionary<string, object>(StringComparer.Ordinal);
			string path = FilePath;
			if (!File.Exists(path))
			{
				return result;
			}
			try
			{
				var file = JsonSerializer.Deserialize<PrefsFile>(File.ReadAllText(path), new JsonSerializerOptions { IncludeFields = true, NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals });
				if (file != null)
				{
					if (file.ints != null)
					{
						foreach (var pair in file.ints)
						{
							result[pair.Key] = pair.Value;
						}
					}
					if (file.floats != null)
					{
						foreach (var pair in file.floats)
						{
							result[pair.Key] = pair.Value;
						}
					}
					if (file.strings != null)
					{
						foreach (var pair in file.strings)
						{
							result[pair.Key] = pair.Value ?? "";
						}
					}
				}
			}
			catch (Exception e) when (e is JsonException || e is IOException || e is UnauthorizedAccessException)
			{
				Debug.LogError("PlayerPrefs: cannot read " + path + ": " + e.Message);
			}
			return result;
		}

		sealed class PrefsFile
		{
			public SortedDictionary<string, int> ints;
			public SortedDictionary<string, float> floats;
			public SortedDictionary<string, string> strings;
		}
	}
}
