using System.Collections;
using UnityEngine;

/// <summary>
/// A bullet tracer: shows its line from the muzzle to the end point for a moment, then hides it.
/// </summary>
public class BulletTrail : MonoBehaviour
{
	public const float DEFAULT_DISPLAY_TIME = 0.05f;

	public LineRenderer line;

	void Awake()
	{
		if(line == null)
		{
			line = GetComponent<LineRenderer>();
		}
		line.enabled = false;
	}

	public void Activate(Vector3 from, Vector3 to)
	{
		Activate(from, to, DEFAULT_DISPLAY_TIME);
	}

	public void Activate(Vector3 from, Vector3 to, float displayTime)
	{
		line.useWorldSpace = true;
		line.SetPosition(0, from);
		line.SetPosition(1, to);
		line.enabled = true;
		StopCoroutine("HideAfter");
		StartCoroutine("HideAfter", displayTime);
	}

	IEnumerator HideAfter(float displayTime)
	{
		yield return new WaitForSeconds(displayTime);
		line.enabled = false;
	}
}
