/*
 * Controls a figure whose body starts hidden. The two step sounds play only while the body is
 * visible, and an Animator Enabled flag switches stepping on and off.
 */
using UnityEngine;

public class woman : MonoBehaviour {
	public Renderer body;
	public Transform player;
	public float distanceBehindPlayer;

	public SoundArray shoeSteps;
	public SoundArray footSteps;

	void Awake()
	{
		body.enabled = false;
	}

	public void enableBody()
	{
		body.enabled = true;
	}

	public void disableBody()
	{
		body.enabled = false;
	}

	public void playShoeStep()
	{
		// Gating on visibility keeps the hidden figure silent even if step calls keep arriving.
		if (body.enabled) {
			shoeSteps.playAudio();
		}
	}

	public void playFootStep()
	{
		if (body.enabled) {
			footSteps.playAudio ();
		}
	}

	public void enableSteps()
	{
		GetComponent<Animator> ().SetBool ("Enabled", true);
	}

	public void disableSteps()
	{
		GetComponent<Animator> ().SetBool ("Enabled", false);
	}
}
