/*
 * Scrolls this renderer's main texture offset by scrollRate per second, starting from the offset
 * it already has.
 */
using UnityEngine;

public class TextureScroll : MonoBehaviour {

	Material scrollMat;
	public Vector2 scrollRate = new Vector2(1, 0);
	Vector2 uvOffset = Vector2.zero;
	
	void Start()
	{ 
		scrollMat = renderer.material;
		uvOffset = scrollMat.GetTextureOffset("_MainTex");
	}
	
	void Update () 
	{
		// The offset is applied before it advances, so each frame shows the value from the last
		// frame.
		scrollMat.SetTextureOffset("_MainTex", uvOffset);
		uvOffset += scrollRate * Time.deltaTime;
		
		if(uvOffset.x > 1)
			uvOffset.x -= 1;
		if(uvOffset.y > 1)
			uvOffset.y -= 1;
	}
}
