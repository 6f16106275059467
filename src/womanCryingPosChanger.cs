/*
 * Each frame, slides a crying sound source along its local z axis and sets its volume from the
 * player's x position, blending linearly between two fixed states.
 */
using UnityEngine;

public class womanCryingPosChanger : MonoBehaviour {
	public Transform player;
	public AudioSource sound;
	public float secondaryVolume = 0.35f;

	private float defVolume;

	void Awake()
	{
		defVolume = sound.volume;
	}

	void Update()
	{
		Vector3 playerPos = player.position;
		Vector3 pos = transform.localPosition;

		if (playerPos.x > 3) {
			pos.z = 13.6f;
			sound.volume = secondaryVolume;
		}
		else if(playerPos.x > 1.5f) {
			// Between x 1.5 and 3 the factor runs from 0 to 1; at x 2.25 it is 0.5, giving z 3.79
			// and a volume halfway to secondaryVolume.
			pos.z = Mathf.Lerp(-6.02f, 13.6f, (playerPos.x - 1.5f)/1.5f);
			sound.volume = Mathf.Lerp(defVolume, secondaryVolume, (playerPos.x - 1.5f)/1.5f);
		}
		else {
			pos.z = -6.02f;
			sound.volume = defVolume;
		}
		transform.localPosition = pos;
	}
}
