// Stand-in for the tween library (Go / TweenConfig): a running tween, which moves its target Transform's
// properties from their values when it was made to their targets over its duration.
using System.Collections.Generic;
using UnityEngine;

/// <summary>One tween made by Go.to. Go's runner advances it every frame until it completes or is killed.</summary>
public class Tween
{
	/// <summary>One moved property: from where, to where.</summary>
	private sealed class Track
	{
		internal TweenProperty property;
		internal Vector3 start;
		internal Vector3 end;
	}

	private readonly Transform transform;
	private readonly float duration;
	private readonly EaseType easeType;
	private readonly int iterations;
	private readonly LoopType loopType;
	private readonly List<Track> tracks = new List<Track>();
	private float elapsed;

	internal readonly UpdateType updateType;

	/// <summary>The frame the tween was made in; it starts moving the frame after.</summary>
	internal readonly int startFrame;

	internal Tween(Transform target, float duration, TweenConfig config)
	{
		transform = target;
		this.duration = duration;
		easeType = config.easeType;
		updateType = config.updateType;
		iterations = config.iterations == 0 ? 1 : config.iterations;
		loopType = config.loopType;
		startFrame = Time.frameCount;
		state = TweenState.Running;
		foreach (TweenConfig.PropertyTarget p in config.properties)
		{
			Vector3 from = Read(p.property);
			tracks.Add(new Track { property = p.property, start = from, end = p.isRelative ? from + p.value : p.value });
		}
	}

	/// <summary>The object the tween moves (a Transform).</summary>
	public object target
	{
		get
		{
			return transform;
		}
	}

	/// <summary>Running, Complete (reached its end) or Destroyed (killed, or left with nothing to move).</summary>
	public TweenState state { get; private set; }

	internal Transform targetTransform
	{
		get
		{
			return transform;
		}
	}

	internal bool Moves(TweenProperty property)
	{
		return tracks.Exists(t => t.property == property);
	}

	/// <summary>Stops moving that property; a tween left with nothing to move is destroyed.</summary>
	internal void RemoveProperty(TweenProperty property)
	{
		tracks.RemoveAll(t => t.property == property);
		if (tracks.Count == 0 && state == TweenState.Running)
		{
			state = TweenState.Destroyed;
		}
	}

	internal void Kill()
	{
		state = TweenState.Destroyed;
	}

	/// <summary>Moves the tween on by that many seconds and sets the target's properties; Complete at its end.</summary>
	internal void Advance(float seconds)
	{
		if (state != TweenState.Running)
		{
			return;
		}
		elapsed += seconds;
		float progress;
		if (duration <= 0f || (iterations > 0 && elapsed >= duration * iterations))
		{
			// The end of the last run: at the target, or back at the start when a ping-pong ends going back.
			bool back = loopType == LoopType.PingPong && iterations > 0 && (iterations - 1) % 2 == 1;
			progress = back ? 0f : 1f;
			state = TweenState.Complete;
		}
		else
		{
			int run = (int)(elapsed / duration);
			float t = (elapsed - run * duration) / duration;
			if (loopType == LoopType.PingPong && run % 2 == 1)
			{
				t = 1f - t;
			}
			progress = Easing.Apply(easeType, t);
		}
		foreach (Track track in tracks)
		{
			Write(track.property, track.start + (track.end - track.start) * progress);
		}
	}

	private Vector3 Read(TweenProperty property)
	{
		switch (property)
		{
			case TweenProperty.Position:
				return transform.position;
			case TweenProperty.LocalPosition:
				return transform.localPosition;
			case TweenProperty.LocalRotation:
				return transform.localEulerAngles;
			default:
				return transform.localScale;
		}
	}

	private void Write(TweenProperty property, Vector3 value)
	{
		switch (property)
		{
			case TweenProperty.Position:
				transform.position = value;
				break;
			case TweenProperty.LocalPosition:
				transform.localPosition = value;
				break;
			case TweenProperty.LocalRotation:
				transform.localRotation = Quaternion.Euler(value);
				break;
			default:
				transform.localScale = value;
				break;
		}
	}
}
