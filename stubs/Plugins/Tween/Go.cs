// Stand-in for the tween library (Go / TweenConfig): Go, which starts tweens and runs them from the engine's
// frame loop through a hidden runner object.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Starts and stops tweens. They are moved every frame by a hidden runner made on first use.</summary>
public static class Go
{
	private static readonly List<Tween> tweens = new List<Tween>();
	private static TweenRunner runner;

	/// <summary>What happens when a new tween moves a property a running tween on the same target already moves.</summary>
	public static DuplicatePropertyRuleType duplicatePropertyRule = DuplicatePropertyRuleType.None;

	/// <summary>
	/// Starts a tween moving the target Transform's configured properties from their current values to the
	/// configured ones over duration seconds. It starts moving on the next frame.
	/// </summary>
	public static Tween to(object target, float duration, TweenConfig config)
	{
		Transform transform = target as Transform;
		if (ReferenceEquals(transform, null))
		{
			throw new ArgumentException("Go.to: the target must be a Transform", "target");
		}
		if (!IsLive(transform))
		{
			// A destroyed target: nothing to move.
			Tween dead = new Tween(transform, duration, new TweenConfig());
			dead.Kill();
			return dead;
		}
		Tween tween = new Tween(transform, duration, config);
		foreach (TweenConfig.PropertyTarget p in config.properties)
		{
			foreach (Tween running in tweens)
			{
				if (running.state != TweenState.Running || !ReferenceEquals(running.targetTransform, transform) || !running.Moves(p.property))
				{
					continue;
				}
				if (duplicatePropertyRule == DuplicatePropertyRuleType.RemoveRunningProperty)
				{
					running.RemoveProperty(p.property);
				}
				else if (duplicatePropertyRule == DuplicatePropertyRuleType.DontAddCurrentProperty)
				{
					tween.RemoveProperty(p.property);
				}
			}
		}
		tweens.RemoveAll(t => t.state != TweenState.Running);
		if (tween.state == TweenState.Running)
		{
			tweens.Add(tween);
			EnsureRunner();
		}
		return tween;
	}

	/// <summary>Stops every tween of that target where it is.</summary>
	public static void killAllTweensWithTarget(object target)
	{
		foreach (Tween tween in tweens)
		{
			if (ReferenceEquals(tween.target, target))
			{
				tween.Kill();
			}
		}
		tweens.RemoveAll(t => t.state != TweenState.Running);
	}

	/// <summary>Moves every tween on: real-time tweens by the real seconds passed, the others by Time.deltaTime.</summary>
	internal static void Step(float realDelta)
	{
		foreach (Tween tween in tweens.ToArray())
		{
			if (tween.state != TweenState.Running)
			{
				continue;
			}
			if (!IsLive(tween.targetTransform))
			{
				// The target was destroyed.
				tween.Kill();
				continue;
			}
			if (tween.startFrame == Time.frameCount)
			{
				continue;
			}
			tween.Advance(tween.updateType == UpdateType.TimeScaleIndependentUpdate ? realDelta : Time.deltaTime);
		}
		tweens.RemoveAll(t => t.state != TweenState.Running);
	}

	/// <summary>Whether the component and its GameObject are both still there (not destroyed).</summary>
	private static bool IsLive(Component component)
	{
		return component && component.gameObject;
	}

	private static void EnsureRunner()
	{
		if (IsLive(runner))
		{
			return;
		}
		GameObject go = new GameObject("Tween Runner");
		go.hideFlags = HideFlags.HideInHierarchy;
		UnityEngine.Object.DontDestroyOnLoad(go);
		runner = go.AddComponent<TweenRunner>();
	}
}

/// <summary>The hidden object's script that runs Go's tweens once per frame. Made by Go; not for scenes.</summary>
public sealed class TweenRunner : MonoBehaviour
{
	private float lastRealTime;

	private void Awake()
	{
		lastRealTime = Time.realtimeSinceStartup;
	}

	private void Update()
	{
		float now = Time.realtimeSinceStartup;
		float realDelta = now - lastRealTime;
		lastRealTime = now;
		Go.Step(realDelta < 0f ? 0f : realDelta);
	}
}
