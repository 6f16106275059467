using UnityEngine;
using System.Collections;

/// <summary>
/// Index 0 always holds the last clip played and is never picked, so no clip repeats twice in a
/// row. Needs at least two clips; with one the range is empty.
/// </summary>
public class SoundArray : MonoBehaviour //This class is for playing an array of sound effects to give the effect of variation, without the need to put multiple instances of the source
{
	public AudioSource audioSource;

	public AudioClip[] sounds;
	/// <summary>
	/// Set by stopPlayLoop so the loop ends after the current clip instead of cutting it off.
	/// </summary>
	private bool stopAfterNext;

	public bool fadeIn;
	public float fadeInTime;
	/// <summary>
	/// Captured in Awake, before any fade sets the volume to zero, and restored by stopPlayLoop and
	/// the fade.
	/// </summary>
	private float defVolume;

	void Awake()
	{
		defVolume = audioSource.volume;
	}

	public void playAudio()//This function plays the clips by random
	{
		// The upper bound is exclusive, so with 4 clips this picks 1, 2 or 3.
		int randomSound = UnityEngine.Random.Range(1, sounds.Length);//Random number generator creates a random value between the placeholder and the size of the array. The placeholder is there so no source ever plays twice in a row
		audioSource.clip = sounds[randomSound];
		
		audioSource.PlayOneShot(audioSource.clip);//This makes sure that simultanious calls to PlaySound don't produce a "stutter" effect
		
		//Next lines move the clip to the front of the array.... Moving the last played sound to the back doesn't realy help, the chance to play the same sound twice is still as high as before.
		//Only moving the last played sound to the front avoids the chance to play the same sound twice in a row
		sounds[randomSound] = sounds[0];
		sounds[0] = audioSource.clip;
	}

	public void playLoop()
	{
		// Each call starts a new loop coroutine; calling it again while one runs leaves two loops
		// going.
		stopAfterNext = false;
		if (fadeIn) {
			audioSource.volume = 0f;
			StartCoroutine(fadeInVolume(fadeInTime));
		}
		StartCoroutine (loopAllAudio ());
	}

	public void stopPlayLoop()
	{
		stopAfterNext = true;
		audioSource.volume = defVolume;
	}

	public void stopPlayLoopImmediate()
	{
		// Also stops the fade, so the volume may stay part way up.
		StopAllCoroutines ();
	}

	IEnumerator loopAllAudio()
	{
		for (;;) {
			// Picks the next clip only once the previous one has finished, checking each frame.
			if (audioSource.isPlaying == false) {
				if (stopAfterNext) {
					break;
				}
				int randomSound = UnityEngine.Random.Range (1, sounds.Length);//Random number generator creates a random value between the placeholder and the size of the array. The placeholder is there so no source ever plays twice in a row
				audioSource.clip = sounds [randomSound];

				audioSource.Play ();

				//Next lines move the clip to the front of the array.... Moving the last played sound to the back doesn't realy help, the chance to play the same sound twice is still as high as before.
				//Only moving the last played sound to the front avoids the chance to play the same sound twice in a row
				sounds [randomSound] = sounds [0];
				sounds [0] = audioSource.clip;
			}
			yield return null;
		}
	}

	IEnumerator fadeInVolume(float fadeTime)
	{
		float timer = 0f;
		for (;;) {
			timer += Time.deltaTime;
			if (timer >= fadeTime) {
				audioSource.volume = defVolume;
				break;
			} else {
				// With fadeTime 2 and 0.5 seconds gone, volume is a quarter of the default.
				audioSource.volume = Mathf.Lerp (0f, defVolume, timer / fadeTime);
			}
			yield return null;
		}
	}
}
