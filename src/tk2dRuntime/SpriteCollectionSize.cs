/*
 * Holds an orthographic size and a target height. The private constructor means instances come
 * only from Explicit, which passes both values through, or ForTk2dCamera, which fixes them at 0.5
 * and 1.0.
 */
using UnityEngine;

namespace tk2dRuntime
{
	public class SpriteCollectionSize {
		public float orthoSize;
		public float targetHeight;
	
		private SpriteCollectionSize(float orthoSize, float targetHeight) {
			this.orthoSize = orthoSize;
			this.targetHeight = targetHeight;
		}
	
		public static SpriteCollectionSize Explicit(float orthoSize, float targetHeight) {
			return new SpriteCollectionSize(orthoSize, targetHeight);
		}
	
		// Classic tk2d camera size: view size = screen resolution.
		public static SpriteCollectionSize ForTk2dCamera() {
			return new SpriteCollectionSize(0.5f, 1.0f);
		}
	}
}
