// Stand-in for the Unity engine (UnityEngine): particle systems and legacy particle emitters. Plain:
// nothing is drawn; play state and time are kept, advanced on game time; an emitter counts its live particles.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A particle effect: its settings are stored; its play state and play time are kept.</summary>
	public sealed class ParticleSystem : Component
	{
		private bool playing;
		private bool paused;
		private float playTime;
		private bool wasActive;
		private bool awakeHandled;

		/// <summary>Plays when the object is first activated (Unity's default: true).</summary>
		public bool playOnAwake = true;

		/// <summary>Whether play goes on after duration (Unity's default: true).</summary>
		public bool loop = true;

		/// <summary>Length of one pass in seconds.</summary>
		public float duration = 5f;

		public float startSpeed = 5f;
		public float startLifetime = 5f;

		/// <summary>Start rotation in radians.</summary>
		public float startRotation;

		public float startDelay;

		/// <summary>Particles emitted per second while playing.</summary>
		public float emissionRate = 10f;

		/// <summary>Whether playing emits particles.</summary>
		public bool enableEmission = true;

		public float playbackSpeed = 1f;

		public bool isPlaying
		{
			get { return playing; }
		}

		private IEnumerable<ParticleSystem> Targets(bool withChildren)
		{
			if (withChildren && gameObject != null)
			{
				return gameObject.GetComponentsInChildren<ParticleSystem>(true);
			}
			return new[] { this };
		}

		public void Play()
		{
			Play(true);
		}

		/// <summary>Starts (or resumes) play, on the child systems too when withChildren.</summary>
		public void Play(bool withChildren)
		{
			foreach (ParticleSystem p in Targets(withChildren))
			{
				p.PlayOne();
			}
		}

		private void PlayOne()
		{
			awakeHandled = true;
			if (!playing && !paused)
			{
				playTime = 0f;
			}
			playing = true;
			paused = false;
		}

		public void Stop()
		{
			Stop(true);
		}

		/// <summary>Stops emitting; live particles run out their life.</summary>
		public void Stop(bool withChildren)
		{
			foreach (ParticleSystem p in Targets(withChildren))
			{
				p.awakeHandled = true;
				p.playing = false;
				p.paused = false;
				p.playTime = 0f;
			}
		}

		/// <summary>Would remove every live particle; none are kept here.</summary>
		public void Clear()
		{
		}

		/// <summary>Runs the system forward by t seconds (from the start when restart), then leaves it paused.</summary>
		public void Simulate(float t, bool withChildren, bool restart)
		{
			foreach (ParticleSystem p in Targets(withChildren))
			{
				p.awakeHandled = true;
				if (restart)
				{
					p.playTime = 0f;
				}
				p.playTime += t;
				p.playing = false;
				p.paused = true;
			}
		}

		internal override void RefreshState(bool objectActive)
		{
			base.RefreshState(objectActive);
			CheckActive(objectActive && !gameObject.isAsset);
		}

		private void CheckActive(bool active)
		{
			if (active == wasActive)
			{
				return;
			}
			wasActive = active;
			if (active && !awakeHandled)
			{
				awakeHandled = true;
				if (playOnAwake)
				{
					PlayOne();
				}
			}
		}

		/// <summary>While playing, advances the play time and ends play after duration unless it loops.</summary>
		internal override void EngineUpdate()
		{
			CheckActive(true);
			if (paused)
			{
				return;
			}
			if (!playing)
			{
				return;
			}
			playTime += Time.deltaTime * playbackSpeed;
			if (playTime >= duration + startDelay)
			{
				if (loop && duration > 0f)
				{
					playTime = startDelay + (playTime - startDelay) % duration;
				}
				else
				{
					playing = false;
					playTime = 0f;
				}
			}
		}

		internal override void CopyFrom(Component source, Func<object, object> remap)
		{
			base.CopyFrom(source, remap);
			// A copy keeps the settings, not the play state.
			playing = false;
			paused = false;
			playTime = 0f;
			wasActive = false;
			awakeHandled = false;
		}
	}

	/// <summary>A legacy particle emitter: emits while emit is on, or on Emit(); counts what it emitted.</summary>
	public sealed class ParticleEmitter : Component
	{
		private List<float> lives = new List<float>();
		private float emitDebt;

		/// <summary>Whether it emits continuously (Unity's default: true).</summary>
		public bool emit = true;

		public bool enabled = true;

		/// <summary>Particle life range in seconds.</summary>
		public float minEnergy = 3f;
		public float maxEnergy = 3f;

		/// <summary>Particles per second while emit is on, and the count range of one Emit().</summary>
		public float minEmission = 50f;
		public float maxEmission = 50f;

		/// <summary>Emits a random number of particles between minEmission and maxEmission.</summary>
		public void Emit()
		{
			Emit(Mathf.RoundToInt(Random.Range(minEmission, maxEmission)));
		}

		public void Emit(int count)
		{
			for (int i = 0; i < count; i++)
			{
				lives.Add(Random.Range(minEnergy, maxEnergy));
			}
		}

		/// <summary>Ages particles and emits while emit is on.</summary>
		internal override void EngineUpdate()
		{
			if (!enabled)
			{
				return;
			}
			float dt = Time.deltaTime;
			for (int i = lives.Count - 1; i >= 0; i--)
			{
				lives[i] -= dt;
				if (lives[i] <= 0f)
				{
					lives.RemoveAt(i);
				}
			}
			if (emit)
			{
				emitDebt += Random.Range(minEmission, maxEmission) * dt;
				int whole = (int)emitDebt;
				emitDebt -= whole;
				Emit(whole);
			}
		}

		internal override void CopyFrom(Component source, Func<object, object> remap)
		{
			base.CopyFrom(source, remap);
			lives = new List<float>();
			emitDebt = 0f;
		}
	}
}
