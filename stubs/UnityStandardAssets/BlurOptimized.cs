// Stand-in for the blur image effect of Unity's Standard Assets (syvelin's build of BlurOptimized):
// a camera post-process that the renderer runs. Nothing is drawn by the Unity stand-in, so the
// component only holds its settings.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class syvelinBlurOptimized : MonoBehaviour
	{
		public enum BlurType { StandardGauss = 0, SgxGauss = 1 }

		public int downsample = 1;
		public float blurSize = 3.0f;
		public int blurIterations = 2;
		public BlurType blurType = BlurType.StandardGauss;
		public Shader blurShader = null;
	}
}
