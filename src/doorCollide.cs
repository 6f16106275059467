/*
 * Plays a sound each time a Player-tagged object enters this trigger.
 */
using UnityEngine;

public class doorCollide : MonoBehaviour {
	public AudioSource sound;
	private string playerTag = "Player";

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag (playerTag)) {
			sound.Play ();
		}
	}
}
