// Stand-in for the tween library (Go / TweenConfig): TweenConfig, what a tween moves and how. Built by chaining.
using System.Collections.Generic;
using UnityEngine;

/// <summary>The properties a tween moves (each to a target value, or by an offset when relative) and its settings.</summary>
public class TweenConfig
{
	/// <summary>One configured property: which one, its target value (or offset) and whether it is relative.</summary>
	internal struct PropertyTarget
	{
		internal TweenProperty property;
		internal Vector3 value;
		internal bool isRelative;
	}

	internal readonly List<PropertyTarget> properties = new List<PropertyTarget>();
	internal EaseType easeType = EaseType.Linear;
	internal UpdateType updateType = UpdateType.Update;
	internal int iterations = 1;
	internal LoopType loopType = LoopType.RestartFromBeginning;

	/// <summary>Moves the world position to the value (or by it, when relative).</summary>
	public TweenConfig position(Vector3 endValue, bool isRelative = false)
	{
		return Add(TweenProperty.Position, endValue, isRelative);
	}

	/// <summary>Moves the local position to the value (or by it, when relative).</summary>
	public TweenConfig localPosition(Vector3 endValue, bool isRelative = false)
	{
		return Add(TweenProperty.LocalPosition, endValue, isRelative);
	}

	/// <summary>Turns the local rotation to these Euler angles in degrees (or by them, when relative); angles past 360 make whole turns.</summary>
	public TweenConfig localRotation(Vector3 endValue, bool isRelative = false)
	{
		return Add(TweenProperty.LocalRotation, endValue, isRelative);
	}

	/// <summary>Scales the local scale to the same value on each axis (or by it, added, when relative).</summary>
	public TweenConfig scale(float endValue, bool isRelative = false)
	{
		return Add(TweenProperty.Scale, new Vector3(endValue, endValue, endValue), isRelative);
	}

	/// <summary>Scales the local scale to the value (or by it, added, when relative).</summary>
	public TweenConfig scale(Vector3 endValue, bool isRelative = false)
	{
		return Add(TweenProperty.Scale, endValue, isRelative);
	}

	/// <summary>The ease curve (Linear unless set).</summary>
	public TweenConfig setEaseType(EaseType easeType)
	{
		this.easeType = easeType;
		return this;
	}

	/// <summary>Which clock drives the tween: TimeScaleIndependentUpdate runs on real time, the others on game time.</summary>
	public TweenConfig setUpdateType(UpdateType updateType)
	{
		this.updateType = updateType;
		return this;
	}

	/// <summary>How many times the tween runs (a negative count: forever) and how each run after the first begins.</summary>
	public TweenConfig setIterations(int iterations, LoopType loopType)
	{
		this.iterations = iterations;
		this.loopType = loopType;
		return this;
	}

	private TweenConfig Add(TweenProperty property, Vector3 value, bool isRelative)
	{
		properties.Add(new PropertyTarget { property = property, value = value, isRelative = isRelative });
		return this;
	}
}

/// <summary>The Transform properties a tween can move.</summary>
internal enum TweenProperty
{
	Position,
	LocalPosition,
	LocalRotation,
	Scale
}
