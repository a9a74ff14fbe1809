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

		/// <summary>The Java class name this object stands for.</summary>
		internal string ClassName
		{
			get { return className; }
		}

		/// <summary>Calls an instance method: nothing runs.</summary>
		public void Call(string methodName, params object[] args)
		{
		}

		/// <summary>Calls an instance method: the empty value of the return type (an empty bridge object for AndroidJavaObject).</summary>
		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return Empty<ReturnType>(methodName);
		}

		public void CallStatic(string methodName, params object[] args)
		{
		}

		/// <summary>Calls a static method: the empty value of the return type (an empty bridge object for AndroidJavaObject).</summary>
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return Empty<ReturnType>(methodName);
		}

		public FieldType Get<FieldType>(string fieldName)
		{
			return Empty<FieldType>(fieldName);
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			return Empty<FieldType>(fieldName);
		}

		public void Set<FieldType>(string fieldName, FieldType value)
		{
		}

		public void SetStatic<FieldType>(string fieldName, FieldType value)
		{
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
