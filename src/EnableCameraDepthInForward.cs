/*
 * Makes the attached camera render a depth texture by switching on depth mode at start, but only
 * when no depth mode is set.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class EnableCameraDepthInForward : MonoBehaviour
{
	void Start()
	{
		Set();
	}

	void Set()
	{
		if (this.GetComponent<Camera>().depthTextureMode == DepthTextureMode.None)
		{
			this.GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
		}
	}
}
