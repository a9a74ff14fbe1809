// Stand-in for the tween library (Go / TweenConfig): its ease types, the ones src names, and their curves.
using UnityEngine;

/// <summary>The shape of a tween's progress over its duration.</summary>
public enum EaseType
{
	Linear,
	QuadIn,
	QuadOut,
	QuadInOut,
	CubicInOut,
	QuartOut,
	BackIn,
	BackOut,
	BackInOut,
	ElasticOut,
	BounceInOut
}

/// <summary>The ease curves: progress 0..1 in, eased progress out (0 at 0, 1 at 1; Back and Elastic overshoot).</summary>
internal static class Easing
{
	/// <summary>How far the Back curves pull back before going on.</summary>
	private const float BackPull = 1.70158f;

	/// <summary>The period of the Elastic curve's wobble, as a part of the duration.</summary>
	private const float ElasticPeriod = 0.3f;

	internal static float Apply(EaseType ease, float t)
	{
		switch (ease)
		{
			case EaseType.QuadIn:
				return t * t;
			case EaseType.QuadOut:
				return 1f - (1f - t) * (1f - t);
			case EaseType.QuadInOut:
				return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case EaseType.CubicInOut:
				return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
			case EaseType.QuartOut:
				{
					float u = 1f - t;
					return 1f - u * u * u * u;
				}
			case EaseType.BackIn:
				return BackInCurve(t, BackPull);
			case EaseType.BackOut:
				return 1f - BackInCurve(1f - t, BackPull);
			case EaseType.BackInOut:
				{
					float pull = BackPull * 1.525f;
					return t < 0.5f ? BackInCurve(2f * t, pull) / 2f : 1f - BackInCurve(2f - 2f * t, pull) / 2f;
				}
			case EaseType.ElasticOut:
				if (t <= 0f)
				{
					return 0f;
				}
				if (t >= 1f)
				{
					return 1f;
				}
				return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - ElasticPeriod / 4f) * (2f * Mathf.PI) / ElasticPeriod) + 1f;
			case EaseType.BounceInOut:
				return t < 0.5f ? (1f - BounceOutCurve(1f - 2f * t)) / 2f : BounceOutCurve(2f * t - 1f) / 2f + 0.5f;
			default:
				return t;
		}
	}

	/// <summary>Starts by moving back (below 0), then speeds up to 1.</summary>
	private static float BackInCurve(float t, float pull)
	{
		return t * t * ((pull + 1f) * t - pull);
	}

	/// <summary>Falls to 1 and bounces three times with shrinking height (parabolic arcs).</summary>
	private static float BounceOutCurve(float t)
	{
		const float k = 7.5625f;
		const float d = 2.75f;
		if (t < 1f / d)
		{
			return k * t * t;
		}
		if (t < 2f / d)
		{
			t -= 1.5f / d;
			return k * t * t + 0.75f;
		}
		if (t < 2.5f / d)
		{
			t -= 2.25f / d;
			return k * t * t + 0.9375f;
		}
		t -= 2.625f / d;
		return k * t * t + 0.984375f;
	}
}
