// Replacement for the Standard Assets first-person controller (not its code): mouse look, walking through
// the CharacterController, head sway while walking, and footstep sounds.
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
	[System.Serializable]
	public class MouseLook
	{
		public float XSensitivity = 2f;
		public float YSensitivity = 2f;
	}

	[RequireComponent(typeof(CharacterController))]
	public class FirstPersonController : MonoBehaviour
	{
		public MouseLook m_MouseLook = new MouseLook();
		public bool canMouseLook = true;
		public float walkSpeed = 1.5f;
		public float headSwayHeight = 0.05f;
		public float headSwaySpeed = 10f;
		public AudioClip[] footstepSounds = new AudioClip[0];

		private CharacterController controller;
		private AudioSource audioSource;
		private Transform cam;
		private Vector3 camRestPosition;
		private float swayTimer;

		void Awake()
		{
			controller = GetComponent<CharacterController>();
			audioSource = GetComponent<AudioSource>();
			cam = Camera.main.transform;
			camRestPosition = cam.localPosition;
		}

		void Update()
		{
			if (canMouseLook)
			{
				transform.localEulerAngles += new Vector3(0, Input.GetAxis("Mouse X") * m_MouseLook.XSensitivity, 0);
				// Pitch has no limit in this stub; the Standard Assets MouseLook clamps vertical
				// rotation to between -90 and 90 degrees by default.
				cam.parent.localEulerAngles += new Vector3(-Input.GetAxis("Mouse Y") * m_MouseLook.YSensitivity, 0, 0);
			}
			Vector3 walk = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
			controller.Move(transform.rotation * walk * walkSpeed * Time.deltaTime);
			if (walk != Vector3.zero)
			{
				swayTimer += Time.deltaTime;
				cam.localPosition = camRestPosition + Vector3.up * (headSwayHeight * (float)System.Math.Sin(swayTimer * headSwaySpeed));
			}
		}

		public void stopHeadSway()
		{
			swayTimer = 0;
			cam.localPosition = camRestPosition;
		}

		public void PlayFootStepAudio()
		{
			if (footstepSounds.Length > 0)
			{
				audioSource.PlayOneShot(footstepSounds[Random.Range(0, footstepSounds.Length)]);
			}
		}
	}
}
