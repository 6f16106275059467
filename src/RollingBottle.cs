/*
 * Holds two audio clips, a fall and a roll, and has no behavior.
 */
using UnityEngine;

public class RollingBottle : MonoBehaviour {

	public AudioClip bottleFall;
	public AudioClip bottleRoll;
}
