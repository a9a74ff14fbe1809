// Stand-in for the Unity engine (UnityEngine): the attributes that src puts on its scripts and fields.
using System;

namespace UnityEngine
{
	/// <summary>Marks a private field as serialized: Instantiate copies it.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	/// <summary>Hides a field from the inspector; it is still serialized.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	/// <summary>Lets a script run in the editor; no effect here.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
