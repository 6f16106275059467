using UnityEngine;

/// <summary>
/// Plays the sound each time an object tagged Player enters.
/// </summary>
public class doorCollide : MonoBehaviour {
	public AudioSource sound;
	private string player = "Player";

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag (player)) {
			sound.Play ();
		}
	}
}
