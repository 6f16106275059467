// Replacements for the Standard Assets image effects (not their code): nothing is rendered; they only hold
// their settings.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class DepthOfField : MonoBehaviour
	{
		public float focalLength = 10f;
		public float aperture = 0.5f;
	}

	public class MotionBlur : MonoBehaviour
	{
	}

	public class ScreenSpaceAmbientOcclusion : MonoBehaviour
	{
	}
}
