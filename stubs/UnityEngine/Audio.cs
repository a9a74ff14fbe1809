// Stand-in for the Unity engine (UnityEngine): audio clips and sources. Plain: nothing is
// heard; a source only keeps time, playing for the clip's length (over |pitch|) unless it loops.
using System;

namespace UnityEngine
{
	/// <summary>A sound asset: a name and a length in seconds (no samples).</summary>
	public sealed class AudioClip : Object
	{
		private float clipLength;

		public AudioClip(string name, float length)
		{
			this.name = name;
			clipLength = length < 0f ? 0f : length;
		}

		/// <summary>Length in seconds.</summary>
		public float length
		{
			get { return clipLength; }
		}
	}

	/// <summary>Plays clips; here it tracks play state and time only.</summary>
	public sealed class AudioSource : Behaviour
	{
		private AudioClip currentClip;
		private bool playing;
		private bool paused;
		private float playTime;
		private float oneShotLeft;
		private bool wasActive;
		private bool awakeHandled;

		/// <summary>Plays the clip when the source is first enabled (default true, as in Unity).</summary>
		public bool playOnAwake = true;

		public bool loop;

		private float vol = 1f;

		/// <summary>Volume, kept between 0 and 1.</summary>
		public float volume
		{
			get { return vol; }
			set { vol = value < 0f ? 0f : value > 1f ? 1f : value; }
		}

		public float pitch = 1f;

		/// <summary>The clip; changing it stops what was playing.</summary>
		public AudioClip clip
		{
			get { return currentClip; }
			set
			{
				if (!ReferenceEquals(currentClip, value))
				{
					playing = false;
					paused = false;
					playTime = 0f;
				}
				currentClip = value;
			}
		}

		/// <summary>True while the clip (or a one-shot) is playing on an active, enabled source.</summary>
		public bool isPlaying
		{
			get { return (playing || oneShotLeft > 0f) && IsLive(); }
		}

		private bool IsLive()
		{
			return enabled && gameObject != null && gameObject.activeInHierarchy && !gameObject.isAsset && !destroyed;
		}

		/// <summary>Starts the clip from the start, or resumes it after Pause.</summary>
		public void Play()
		{
			awakeHandled = true;
			if (!IsLive())
			{
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}
			if (currentClip == null)
			{
				return;
			}
			if (!paused)
			{
				playTime = 0f;
			}
			paused = false;
			playing = true;
		}

		/// <summary>Plays a clip once on top of the source's own clip.</summary>
		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			awakeHandled = true;
			if (clip == null || !IsLive())
			{
				return;
			}
			float seconds = Duration(clip);
			if (seconds > oneShotLeft)
			{
				oneShotLeft = seconds;
			}
		}

		/// <summary>Stops the clip and the one-shots and rewinds.</summary>
		public void Stop()
		{
			awakeHandled = true;
			playing = false;
			paused = false;
			playTime = 0f;
			oneShotLeft = 0f;
		}

		/// <summary>Holds the clip at its position; Play resumes it.</summary>
		public void Pause()
		{
			if (playing)
			{
				playing = false;
				paused = true;
			}
		}

		private float Duration(AudioClip c)
		{
			float p = Math.Abs(pitch);
			if (p < 1e-6f)
			{
				return float.PositiveInfinity;
			}
			return c.length / p;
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
			if (active)
			{
				if (!awakeHandled && playOnAwake && currentClip != null)
				{
					Play();
				}
				awakeHandled = true;
			}
			else
			{
				// Unity stops a source whose object or component is switched off.
				playing = false;
				paused = false;
				playTime = 0f;
				oneShotLeft = 0f;
			}
		}

		internal override void CopyFrom(Component source, Func<object, object> remap)
		{
			base.CopyFrom(source, remap);
			// A copy starts silent; its play state is its own.
			playing = false;
			paused = false;
			playTime = 0f;
			oneShotLeft = 0f;
			wasActive = false;
			awakeHandled = false;
		}

		/// <summary>Advances the play position by real frame time (audio does not follow timeScale).</summary>
		internal override void EngineUpdate()
		{
			CheckActive(true);
			float dt = Time.unscaledDeltaTime;
			if (oneShotLeft > 0f)
			{
				oneShotLeft -= dt;
				if (oneShotLeft < 0f)
				{
					oneShotLeft = 0f;
				}
			}
			if (!playing || currentClip == null)
			{
				return;
			}
			playTime += dt * Math.Abs(pitch);
			float length = currentClip.length;
			if (playTime >= length)
			{
				if (loop && length > 0f)
				{
					playTime %= length;
				}
				else
				{
					playing = false;
					playTime = 0f;
				}
			}
		}
	}
}
