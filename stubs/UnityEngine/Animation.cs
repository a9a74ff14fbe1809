// Stand-in for the Unity engine (UnityEngine): legacy Animation, its clips and states. Plain: nothing is
// posed or drawn; each state keeps its time, speed, weight and play state, advanced on game time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>What happens when a clip's time passes its end.</summary>
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	/// <summary>When a queued animation starts.</summary>
	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 2
	}

	/// <summary>Which animations Play stops.</summary>
	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	/// <summary>How a state blends with the others.</summary>
	public enum AnimationBlendMode
	{
		Blend = 0,
		Additive = 1
	}

	/// <summary>An animation asset: a name, a length in seconds and a wrap mode (no curves).</summary>
	public sealed class AnimationClip : Object
	{
		/// <summary>A blank clip of no length.</summary>
		public AnimationClip()
		{
		}

		public AnimationClip(string name, float length)
		{
			this.name = name;
			this.length = length < 0f ? 0f : length;
		}

		/// <summary>Length in seconds.</summary>
		public float length { get; internal set; }

		public WrapMode wrapMode { get; set; }

		public float frameRate { get; set; } = 30f;
	}

	/// <summary>One clip's play state inside an Animation.</summary>
	public sealed class AnimationState
	{
		internal Animation owner;
		private bool isEnabled;

		// Fading: the weight moves toward fadeTarget by fadeRate per second; reaching 0 stops the state.
		internal float fadeTarget = 1f;
		internal float fadeRate;

		internal AnimationState(Animation owner, AnimationClip clip, string name)
		{
			this.owner = owner;
			this.clip = clip;
			this.name = name;
			wrapMode = clip == null ? WrapMode.Default : clip.wrapMode;
		}

		public string name { get; set; }

		public AnimationClip clip { get; private set; }

		public float speed { get; set; } = 1f;

		public float time { get; set; }

		public float weight { get; set; }

		public int layer { get; set; }

		public WrapMode wrapMode { get; set; }

		public AnimationBlendMode blendMode { get; set; }

		/// <summary>Whether the state plays (its time advances each frame).</summary>
		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		/// <summary>The clip's length in seconds.</summary>
		public float length
		{
			get { return clip == null ? 0f : clip.length; }
		}

		/// <summary>time over length (1 = one full pass).</summary>
		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		public float normalizedSpeed
		{
			get { return length > 0f ? speed / length : 0f; }
			set { speed = value * length; }
		}

		internal AnimationState CopyFor(Animation newOwner)
		{
			AnimationState copy = (AnimationState)MemberwiseClone();
			copy.owner = newOwner;
			return copy;
		}

		internal void StopNow()
		{
			isEnabled = false;
			time = 0f;
			weight = 0f;
			fadeRate = 0f;
			fadeTarget = 1f;
		}
	}

	/// <summary>Plays legacy animation clips by name; states advance by speed × Time.deltaTime each frame.</summary>
	public sealed class Animation : Behaviour, IEnumerable
	{
		private List<AnimationState> states = new List<AnimationState>();
		private List<KeyValuePair<AnimationState, float>> queued = new List<KeyValuePair<AnimationState, float>>();
		private AnimationClip defaultClip;
		private bool wasActive;
		private bool autoPlayHandled;

		/// <summary>Plays the default clip when first enabled.</summary>
		public bool playAutomatically = true;

		/// <summary>Wrap mode for states whose own mode is Default.</summary>
		public WrapMode wrapMode = WrapMode.Default;

		public bool animatePhysics;

		/// <summary>The default clip (Play() plays it); setting one also adds its state.</summary>
		public AnimationClip clip
		{
			get { return defaultClip; }
			set
			{
				defaultClip = value;
				if (value != null && GetClip(value.name) == null)
				{
					AddClip(value, value.name);
				}
			}
		}

		/// <summary>The clips of every state; setting adds a state per clip (the first becomes the default clip if none is set).</summary>
		public AnimationClip[] clips
		{
			get
			{
				AnimationClip[] result = new AnimationClip[states.Count];
				for (int i = 0; i < states.Count; i++)
				{
					result[i] = states[i].clip;
				}
				return result;
			}
			set
			{
				if (value == null)
				{
					return;
				}
				foreach (AnimationClip c in value)
				{
					if (c != null)
					{
						AddClip(c, c.name);
					}
				}
				if (defaultClip == null && value.Length > 0)
				{
					defaultClip = value[0];
				}
			}
		}

		/// <summary>The state of that name, or null when there is none.</summary>
		public AnimationState this[string name]
		{
			get { return Find(name); }
		}

		private AnimationState Find(string name)
		{
			foreach (AnimationState s in states)
			{
				if (s.name == name)
				{
					return s;
				}
			}
			return null;
		}

		/// <summary>Adds (or replaces) the state of that name for the clip.</summary>
		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null)
			{
				Debug.LogError("AddClip: the clip is null");
				return;
			}
			AnimationState state = new AnimationState(this, clip, newName);
			int index = states.FindIndex(s => s.name == newName);
			if (index >= 0)
			{
				states[index] = state;
			}
			else
			{
				states.Add(state);
			}
		}

		public void RemoveClip(string clipName)
		{
			states.RemoveAll(s => s.name == clipName);
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = Find(name);
			return s == null ? null : s.clip;
		}

		public int GetClipCount()
		{
			return states.Count;
		}

		/// <summary>Plays the default clip.</summary>
		public bool Play()
		{
			autoPlayHandled = true;
			if (defaultClip == null)
			{
				return false;
			}
			AnimationState s = FindByClip(defaultClip);
			return s != null && Play(s.name);
		}

		public bool Play(PlayMode mode)
		{
			autoPlayHandled = true;
			if (defaultClip == null)
			{
				return false;
			}
			AnimationState s = FindByClip(defaultClip);
			return s != null && Play(s.name, mode);
		}

		private AnimationState FindByClip(AnimationClip c)
		{
			AnimationState byName = Find(c.name);
			if (byName != null && ReferenceEquals(byName.clip, c))
			{
				return byName;
			}
			foreach (AnimationState s in states)
			{
				if (ReferenceEquals(s.clip, c))
				{
					return s;
				}
			}
			return byName;
		}

		/// <summary>Plays the state of that name at full weight and stops the others in its layer; false if there is none.</summary>
		public bool Play(string animation)
		{
			return Play(animation, PlayMode.StopSameLayer);
		}

		public bool Play(string animation, PlayMode mode)
		{
			autoPlayHandled = true;
			AnimationState target = Find(animation);
			if (target == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			RemoveQueued(target);
			foreach (AnimationState s in states)
			{
				if (s != target && (mode == PlayMode.StopAll || s.layer == target.layer))
				{
					s.StopNow();
				}
			}
			target.enabled = true;
			target.weight = 1f;
			target.fadeTarget = 1f;
			target.fadeRate = 0f;
			return true;
		}

		/// <summary>Fades the named state in over 0.3 seconds and the others in its layer out.</summary>
		public void CrossFade(string animation)
		{
			CrossFade(animation, 0.3f, PlayMode.StopSameLayer);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			CrossFade(animation, fadeLength, PlayMode.StopSameLayer);
		}

		/// <summary>Fades the named state in over fadeLength seconds; the others fade out and stop when their weight reaches 0.</summary>
		public void CrossFade(string animation, float fadeLength, PlayMode mode)
		{
			autoPlayHandled = true;
			AnimationState target = Find(animation);
			if (target == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return;
			}
			RemoveQueued(target);
			if (fadeLength <= 0f)
			{
				Play(animation, mode);
				return;
			}
			float rate = 1f / fadeLength;
			foreach (AnimationState s in states)
			{
				if (s == target || !(mode == PlayMode.StopAll || s.layer == target.layer))
				{
					continue;
				}
				if (s.enabled)
				{
					s.fadeTarget = 0f;
					s.fadeRate = rate;
				}
			}
			if (!target.enabled)
			{
				target.enabled = true;
				target.weight = 0f;
			}
			target.fadeTarget = 1f;
			target.fadeRate = rate;
		}

		/// <summary>Cross-fades to the named state now (PlayNow) or once the others have stopped (CompleteOthers).</summary>
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
		{
			return CrossFadeQueued(animation, fadeLength, queue, PlayMode.StopSameLayer);
		}

		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue, PlayMode mode)
		{
			autoPlayHandled = true;
			AnimationState target = Find(animation);
			if (target == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be queued because it couldn't be found!");
				return null;
			}
			if (queue == QueueMode.PlayNow || !AnyPlayingExcept(target))
			{
				CrossFade(animation, fadeLength, mode);
			}
			else
			{
				RemoveQueued(target);
				queued.Add(new KeyValuePair<AnimationState, float>(target, fadeLength));
			}
			return target;
		}

		/// <summary>Plays the named state once the others have stopped (CompleteOthers), or now.</summary>
		public AnimationState PlayQueued(string animation, QueueMode queue)
		{
			return CrossFadeQueued(animation, 0f, queue);
		}

		private void RemoveQueued(AnimationState state)
		{
			queued.RemoveAll(q => q.Key == state);
		}

		private bool AnyPlayingExcept(AnimationState state)
		{
			foreach (AnimationState s in states)
			{
				if (s != state && s.enabled)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>Stops every state and rewinds it; queued plays are dropped.</summary>
		public void Stop()
		{
			autoPlayHandled = true;
			queued.Clear();
			foreach (AnimationState s in states)
			{
				s.StopNow();
			}
		}

		public void Stop(string name)
		{
			AnimationState s = Find(name);
			if (s != null)
			{
				RemoveQueued(s);
				s.StopNow();
			}
		}

		public void Rewind()
		{
			foreach (AnimationState s in states)
			{
				s.time = 0f;
			}
		}

		public void Rewind(string name)
		{
			AnimationState s = Find(name);
			if (s != null)
			{
				s.time = 0f;
			}
		}

		/// <summary>Would pose the object at the states' current times; nothing is posed here.</summary>
		public void Sample()
		{
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = Find(name);
			return s != null && s.enabled;
		}

		/// <summary>True while any state plays.</summary>
		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states)
				{
					if (s.enabled)
					{
						return true;
					}
				}
				return false;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return new List<AnimationState>(states).GetEnumerator();
		}

		internal override void RefreshState(bool objectActive)
		{
			base.RefreshState(objectActive);
			CheckActive(objectActive && enabled && !gameObject.isAsset);
		}

		private void CheckActive(bool active)
		{
			if (active == wasActive)
			{
				return;
			}
			wasActive = active;
			if (active && !autoPlayHandled)
			{
				autoPlayHandled = true;
				if (playAutomatically && defaultClip != null)
				{
					Play();
				}
			}
		}

		/// <summary>Advances every playing state by speed × Time.deltaTime, ends Once clips, moves fades and starts queued plays.</summary>
		internal override void EngineUpdate()
		{
			CheckActive(true);
			float dt = Time.deltaTime;
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.enabled)
				{
					continue;
				}
				s.time += s.speed * dt;
				WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				if (mode == WrapMode.Default || mode == WrapMode.Once)
				{
					if (s.speed > 0f && s.time >= s.length || s.speed < 0f && s.time <= 0f)
					{
						s.StopNow();
						continue;
					}
				}
				if (s.fadeRate > 0f)
				{
					if (s.weight < s.fadeTarget)
					{
						s.weight = Math.Min(s.fadeTarget, s.weight + s.fadeRate * dt);
					}
					else
					{
						s.weight = Math.Max(s.fadeTarget, s.weight - s.fadeRate * dt);
					}
					if (s.weight == s.fadeTarget)
					{
						s.fadeRate = 0f;
						if (s.fadeTarget <= 0f)
						{
							s.StopNow();
						}
					}
				}
			}
			if (queued.Count > 0)
			{
				KeyValuePair<AnimationState, float> next = queued[0];
				if (!AnyPlayingExcept(next.Key))
				{
					queued.RemoveAt(0);
					CrossFade(next.Key.name, next.Value);
				}
			}
		}

		internal override void CopyFrom(Component source, Func<object, object> remap)
		{
			base.CopyFrom(source, remap);
			Animation other = (Animation)source;
			// The copy gets its own states (same clips and settings), not playing.
			states = new List<AnimationState>();
			foreach (AnimationState s in other.states)
			{
				AnimationState copy = s.CopyFor(this);
				copy.StopNow();
				states.Add(copy);
			}
			queued = new List<KeyValuePair<AnimationState, float>>();
			wasActive = false;
			autoPlayHandled = false;
		}
	}
}
