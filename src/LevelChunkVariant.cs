/*
 * Marks one alternative of a chunk; LevelChunkController assigns its Index.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LevelChunkVariant : MonoBehaviour {
	
	private int index;
	
	public int Index
	{
		set { this.index = value; }
		get { return this.index;  }
	}
}
