// Stand-in for the Unity engine (UnityEngine): particle systems and legacy particle emitters. Plain:
// nothing is drawn; play state, time and a count of live particles are kept, advanced on game time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A particle effect: its settings are stored; playing emits emissionRate particles a second that live startLifetime.</summary>
	public sealed class ParticleSystem : Component
	{
		private bool playing;
		private bool paused;
		private float playTime;
		private float emitDebt;
		private List<float> lives = new List<float>();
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
		public int maxParticles = 1000;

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
				emitDebt = 0f;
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

		public void Clear()
		{
			Clear(true);
		}

		/// <summary>Removes every live particle.</summary>
		public void Clear(bool withChildren)
		{
			foreach (ParticleSystem p in Targets(withChildren))
			{
				p.lives.Clear();
			}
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
					p.emitDebt = 0f;
					p.lives.Clear();
				}
				p.Advance(t, true);
				p.playing = false;
				p.paused = true;
			}
		}

		private void AddParticle(float life)
		{
			if (lives.Count < maxParticles && life > 0f)
			{
				lives.Add(life);
			}
		}

		private void Advance(float dt, bool emitting)
		{
			for (int i = lives.Count - 1; i >= 0; i--)
			{
				lives[i] -= dt;
				if (lives[i] <= 0f)
				{
					lives.RemoveAt(i);
				}
			}
			if (!emitting)
			{
				return;
			}
			float before = playTime;
			playTime += dt;
			if (enableEmission && emissionRate > 0f && playTime > startDelay)
			{
				float active = Math.Min(dt, playTime - Math.Max(before, startDelay));
				emitDebt += emissionRate * active;
				int whole = (int)emitDebt;
				emitDebt -= whole;
				for (int i = 0; i < whole; i++)
				{
					AddParticle(startLifetime);
				}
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

		/// <summary>Ages particles and, while playing, emits and ends play after duration unless it loops.</summary>
		internal override void EngineUpdate()
		{
			CheckActive(true);
			if (paused)
			{
				return;
			}
			float dt = Time.deltaTime * playbackSpeed;
			Advance(dt, playing);
			if (playing && playTime >= duration + startDelay)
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
			emitDebt = 0f;
			lives = new List<float>();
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
