/*
 * Forwards footstep and floor-creak calls to the first-person controller and the extra player
 * behavior.
 */
using UnityEngine;

public class camSoundRelay : MonoBehaviour {

	public UnityStandardAssets.Characters.FirstPerson.FirstPersonController fpsControl;
	public ExtraPlayerBehavior extraBehavior;

	public void PlayFootStepAudio()
	{
		fpsControl.PlayFootStepAudio ();
	}

	public void playFloorCreak()
	{
		extraBehavior.playFloorCreak();
	}
}
