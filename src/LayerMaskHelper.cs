/// <summary>
/// Builds layer masks from layer numbers.
/// </summary>
public static class LayerMaskHelper
{
	/// <summary>
	/// A mask of only these layers.
	/// </summary>
	public static int OnlyIncluding(params int[] layers)
	{
		int mask = 0;
		foreach(int layer in layers)
		{
			mask |= 1 << layer;
		}
		return mask;
	}

	/// <summary>
	/// A mask of every layer but these.
	/// </summary>
	public static int EverythingBut(params int[] layers)
	{
		return ~OnlyIncluding(layers);
	}
}
