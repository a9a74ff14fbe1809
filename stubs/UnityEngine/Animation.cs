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
	}

	/// <summary>When a queued animation starts.</summary>
	public enum QueueMode
	{
		PlayNow = 2
	}

	/// <summary>Which animations Play stops.</summary>
	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	/// <summary>An animation asset: a name, a length in seconds and a wrap mode (no curves).</summary>
	public sealed class AnimationClip : Object
	{
		public AnimationClip(string name, float length)
		{
			this.name = name;
			this.length = length < 0f ? 0f : length;
		}

		/// <summary>Length in seconds.</summary>
		public float length { get; internal set; }

		public WrapMode wrapMode { get; set; }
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
		private AnimationClip defaultClip;
		private bool wasActive;
		private bool autoPlayHandled;

		/// <summary>Plays the default clip when first enabled.</summary>
		public bool playAutomatically = true;

		/// <summary>Wrap mode for states whose own mode is Default.</summary>
		public WrapMode wrapMode = WrapMode.Default;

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

		/// <summary>Cross-fades to the named state now (PlayNow).</summary>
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
			CrossFade(animation, fadeLength, mode);
			return target;
		}

		/// <summary>Stops every state and rewinds it.</summary>
		public void Stop()
		{
			autoPlayHandled = true;
			foreach (AnimationState s in states)
			{
				s.StopNow();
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

		/// <summary>Advances every playing state by speed × Time.deltaTime, ends Once clips, and moves fades.</summary>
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
			wasActive = false;
			autoPlayHandled = false;
		}
	}
}
