/*
 * Exposes play, stop and disable calls for the AudioSource on the same object.
 */
using UnityEngine;

public class PlayAudio : MonoBehaviour {
	public void play()
	{
		GetComponent<AudioSource> ().Play ();
	}

	public void stop()
	{
		GetComponent<AudioSource> ().Stop ();
	}

	public void disable()
	{
		GetComponent<AudioSource> ().enabled = false;
	}
}
