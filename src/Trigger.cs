/*
 * Turns a trigger volume into a dispatcher: when a Player-tagged object enters, each target
 * receives its message through SendMessage, either at once or after its delay. The arrays are
 * matched by index, and targets sets the count, so messages and timeDelays need at least as many
 * entries.
 */
using UnityEngine;
using System.Collections;

public class Trigger : MonoBehaviour {
	public GameObject[] targets;
	public string[] messages;
	public float[] timeDelays;
	public bool startDisabled;
	public bool oneTime;

	private string playerTag = "Player";

	private Collider coll;

	void Awake()
	{
		// An empty delay array becomes all zeros, so every message is sent immediately.
		if (timeDelays.Length == 0) {
			timeDelays = new float[targets.Length];
		}
		coll = GetComponent<Collider> ();
		if (startDisabled) {
			disableTrigger ();
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag (playerTag)) {
			if (oneTime) {
				// Disabling happens before sending, which prevents a second entry from firing
				// again.
				disableTrigger ();
			}
			for (int i = 0; i < targets.Length; i++) {
				if (timeDelays [i] != 0f) {
					StartCoroutine (delayedMessage (i, timeDelays [i]));
				} else {
					targets [i].SendMessage (messages [i]);
				}
			}
		}
	}

	IEnumerator delayedMessage(int index, float timeDelay)
	{
		float timer = timeDelay;
		for (;;) {
			timer -= Time.deltaTime;
			if (timer <= 0) {
				targets [index].SendMessage (messages [index]);
				break;
			}
			yield return null;
		}
	}

	public void enableTrigger()
	{
		coll.enabled = true;
	}

	public void disableTrigger()
	{
		coll.enabled = false;
	}
}
