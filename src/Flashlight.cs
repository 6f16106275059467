/*
 * Each LateUpdate, until shineOnLisa runs, the light sits at followPoint and turns part of the way
 * toward whatever the main camera's ray hits. shineOnLisa stops this, parents the light to the
 * camera facing forward, and sets its intensity to 4.
 */
using UnityEngine;

public class Flashlight : MonoBehaviour 
{
	public Transform followPoint;
	public float followStrength;
	public Transform lisaHeadBone;

	private float raycastTimer;
	private float raycastTime;
	private RaycastHit hit;

	private Transform cam;
	private bool playerGrabbed;

	void Awake()
	{
		cam = Camera.main.transform;
		raycastTimer = raycastTime;

		hit = new RaycastHit();
	}

	void LateUpdate () 
	{
		if(!playerGrabbed)
		{
			RaycastHit newHit;
			if(Physics.Raycast(cam.position, cam.forward, out newHit))
				hit = newHit;
			transform.position = followPoint.position;
			Vector3 lookAtDir = Vector3.Normalize(hit.point - transform.position);
			Quaternion lookAtRot = Quaternion.LookRotation(lookAtDir);
			// followStrength is a per-frame Slerp fraction; for example, 0.2 closes 20% of the
			// remaining angle each frame.
			transform.rotation = Quaternion.Slerp(transform.rotation, lookAtRot, followStrength);
		}
	}

	public void shineOnLisa()
	{
		playerGrabbed = true;
		transform.parent = cam;
		transform.localPosition = Vector3.zero;
		transform.localEulerAngles = Vector3.zero;
		GetComponent<Light>().intensity = 4f;
	}
}
