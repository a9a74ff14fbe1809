// Stand-in for the Unity engine's math types (UnityEngine.Random). Plain: a seeded pseudo-random generator.
using System;

namespace UnityEngine
{
	/// <summary>Pseudo-random numbers from one shared, seedable generator.</summary>
	public static class Random
	{
		private static int currentSeed = Environment.TickCount;
		private static System.Random generator = new System.Random(currentSeed);

		/// <summary>Setting the seed restarts the sequence, so the same seed gives the same numbers.</summary>
		public static int seed
		{
			get { return currentSeed; }
			set
			{
				currentSeed = value;
				generator = new System.Random(value);
			}
		}

		public static void InitState(int newSeed)
		{
			seed = newSeed;
		}

		/// <summary>A number in 0..1 (both ends included).</summary>
		public static float value
		{
			get { return (float)(generator.Next(0x1000001) / (double)0x1000000); }
		}

		/// <summary>A float in min..max (both ends included).</summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		/// <summary>An int from min up to but not including max (min when they are equal; in (max, min] when max &lt; min).</summary>
		public static int Range(int min, int max)
		{
			if (max > min)
			{
				return (int)(min + generator.NextInt64((long)max - min));
			}
			if (max < min)
			{
				return (int)(min - generator.NextInt64((long)min - max));
			}
			return min;
		}

		/// <summary>A point inside (or on) the circle of radius 1.</summary>
		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = generator.NextDouble() * Math.PI * 2.0;
				double radius = Math.Sqrt(value);
				return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
			}
		}
	}
}
