// Stand-in for the Unity engine (UnityEngine): the bridge to Android's Java classes. Plain: this device
// runs no Java, so there is no activity behind it; calls answer the type's empty value (0, false, null)
// and calls for objects give an empty bridge object whose calls answer the same way.
using System;

namespace UnityEngine
{
	/// <summary>A Java object seen from C#; here there is none behind it.</summary>
	public class AndroidJavaObject : IDisposable
	{
		private readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
		}

		/// <summary>Calls an instance method: the empty value of the return type (an empty bridge object for AndroidJavaObject).</summary>
		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return Empty<ReturnType>(methodName);
		}

		/// <summary>Calls a static method: the empty value of the return type (an empty bridge object for AndroidJavaObject).</summary>
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return Empty<ReturnType>(methodName);
		}

		private T Empty<T>(string member)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
			{
				return (T)(object)new AndroidJavaObject(className + "." + member);
			}
			return default(T);
		}

		public void Dispose()
		{
		}
	}

	/// <summary>A Java class seen from C#; its static calls answer like AndroidJavaObject's.</summary>
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
			: base(className)
		{
		}
	}
}
