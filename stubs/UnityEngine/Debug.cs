// Stand-in for the Unity engine (UnityEngine): Debug and print write to the console.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Kinds of log lines.</summary>
	public enum LogType
	{
		Error,
		Warning,
		Log,
		Exception
	}

	/// <summary>Logging to the console; every line is also kept in <see cref="lines"/> for the host.</summary>
	public static class Debug
	{
		/// <summary>Every line logged since the last Host.Reset, as "Type: message".</summary>
		public static readonly List<string> lines = new List<string>();

		/// <summary>A shipped build is not a debug build.</summary>
		public static bool isDebugBuild
		{
			get { return false; }
		}

		public static void Log(object message)
		{
			Write(LogType.Log, message);
		}

		public static void LogWarning(object message)
		{
			Write(LogType.Warning, message);
		}

		public static void LogError(object message)
		{
			Write(LogType.Error, message);
		}

		internal static void Write(LogType type, object message)
		{
			string line = type + ": " + (message == null ? "Null" : message.ToString());
			lines.Add(line);
			if (type == LogType.Log)
			{
				Console.Out.WriteLine(line);
			}
			else
			{
				Console.Error.WriteLine(line);
			}
		}
	}
}
