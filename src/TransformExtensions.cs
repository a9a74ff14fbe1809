using UnityEngine;

/// <summary>
/// Shortcuts on Transform.
/// </summary>
public static class TransformExtensions
{
	public static void SetLocalPositionX(this Transform transform, float x)
	{
		Vector3 position = transform.localPosition;
		position.x = x;
		transform.localPosition = position;
	}

	public static void SetLocalPositionZ(this Transform transform, float z)
	{
		Vector3 position = transform.localPosition;
		position.z = z;
		transform.localPosition = position;
	}

	/// <summary>
	/// Parents the child while keeping its local position, rotation and scale (not its world ones).
	/// </summary>
	public static void ParentWithoutLocalTransformChanges(this Transform child, Transform parent)
	{
		Vector3 localPosition = child.localPosition;
		Quaternion localRotation = child.localRotation;
		Vector3 localScale = child.localScale;
		child.parent = parent;
		child.localPosition = localPosition;
		child.localRotation = localRotation;
		child.localScale = localScale;
	}
}
