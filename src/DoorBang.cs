/*
 * Every timeBetweenBangs seconds it plays the door animation and a SoundArray sound, until
 * numberOfBangs is reached. The door collider stays off throughout. Three seconds after the last
 * bang, it sets the AudioSource clip to collide and turns the collider back on.
 */
using UnityEngine;
using System.Collections;

public class DoorBang : MonoBehaviour 
{
	public Collider doorCollide;
	public AudioClip collide;
	public float numberOfBangs;
	public float timeBetweenBangs;

	private Animation anim;
	private AudioSource audioSource;
	private SoundArray sounds;

	void Awake()
	{
		anim = GetComponent<Animation>();
		audioSource = GetComponent<AudioSource>();
		sounds = GetComponent<SoundArray>();
	}

	public void startBangs()
	{
		StartCoroutine(banging());
	}

	IEnumerator banging()
	{
		doorCollide.enabled = false;

		// Starting at the full interval makes the first bang happen on the first frame.
		float timer = timeBetweenBangs;
		int bangs = 0;
		while(true)
		{
			timer += Time.deltaTime;

			if(timer >= timeBetweenBangs)
			{
				timer = 0;
				anim.Play();
				sounds.playAudio();
				bangs++;

				// numberOfBangs is a float compared with an int count, so for example 2.5 gives
				// three bangs.
				if(bangs >= numberOfBangs)
				{
					break;
				}
			}

			yield return null;
		}

		yield return new WaitForSeconds(3f);
		audioSource.clip = collide;
		doorCollide.enabled = true;
	}
}
