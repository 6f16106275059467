/*
 * Adds first-person extras on top of movement. Holding Fire2 while standing still narrows the
 * field of view, and a new press of Fire1 toggles the spotlight. Positive horizontal input leans
 * the camera parent. A coroutine started in Awake raycasts from the camera to choose a
 * depth-of-field distance and aperture, and LateUpdate writes them to the DepthOfField component.
 * grabbedPlayer ends player control, stops every coroutine on this component, points the
 * Flashlight, plays a camera animation, and switches the sound and mixer snapshot. The remaining
 * public methods play clips or fade the drone volume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityStandardAssets.ImageEffects;

public class ExtraPlayerBehavior : MonoBehaviour 
{
	public Transform camParent;
	public Camera cam;
	public Light spotlight;
	public AudioSource bgDroning;
	public AudioSource bgSound;
	public AudioClip bgReverbBass;
	public AudioClip lisaKill;
	public AudioClip playerFall;
	public SoundArray creaks;

	public float zoomFOV;
	public float zoomInSpeed;
	public float zoomOutSpeed;
	public float tiltRotate;
	public Vector3 tiltPos;
	public float tiltTime;

	public float dofYRotCeiling;
	public float dofXRotCeiling;
	public float dofChangeCloseSpeed;
	public float dofChangeFarSpeed;
	public float dofMaxDistance;
	public float dofMinDistance;
	public float maxAperture;
	public float minAperture;

	public Transform lisaHeadBone;
	public Flashlight flashlight;
	public bool canControl = true;
	public MotionBlur motionBlur;
	public AudioMixer mixer;
	public AudioMixerSnapshot[] snapshots;

    private DepthOfField dof;
	private CharacterController charController;

	private string fire1 = "Fire1";
	private string fire2 = "Fire2";
	private string horizontal = "Horizontal";

	private float defaultFOV;
	private float lastFire1;

	private Vector3 defCamParentPos;
	private float tiltTimer;
	private bool tilt;

	private bool zoom;
	private bool toggleFlashlight;
	private float dofFocalLength;
	private float dofAperture;
	/// <summary>
	/// Set by dofChanger and consumed by LateUpdate, so depth of field is written only on frames
	/// where new values were computed.
	/// </summary>
	private bool changeDof;

	private bool isGrabbed;

	void Awake()
	{
		defaultFOV = cam.fieldOfView;
		charController = GetComponent<CharacterController>();
        dof = cam.GetComponent<DepthOfField>();
		canControl = true;

		StartCoroutine(dofChanger());

		defCamParentPos = camParent.localPosition;
	}

	void Start()
	{
	}

	void Update () 
	{
		float horAxis = 0;
		if(canControl)
		{
			// A 0.2 axis threshold counts the input as held.
			if(Input.GetAxis(fire2) > 0.2f)
			{
				zoom = true;
			}	
			else
			{
				zoom = false;
			}

			// Any movement cancels zoom even while Fire2 is held.
			if(charController.velocity != Vector3.zero)
			{
				zoom = false;
			}

			float aFire1 = Input.GetAxis(fire1);
			// Edge detection: the toggle fires only on the frame the axis first crosses 0.2, so
			// holding Fire1 does not keep flipping the light.
			if(aFire1 > 0.2f && lastFire1 < 0.2f)
			{
				toggleFlashlight = true;
			}
			else
			{
				toggleFlashlight = false;
			}
			lastFire1 = aFire1;

			horAxis = Input.GetAxis(horizontal);
			// Only positive input leans; zero or negative input lets the lean ease back.
			if(horAxis > 0)
			{
				tilt = true;
			}
			else
			{
				tilt = false;
			}
		}

		float currentFOV = 0;
		float newFOV = 0;
		if(zoom)
		{
			currentFOV = cam.fieldOfView;
			// The field of view moves at zoomInSpeed per second and clamps at zoomFOV. For
			// example, 60 to 30 at speed 40 takes 0.75 seconds. This block runs even without
			// control, so after a grab the view eases back to defaultFOV.
			newFOV = currentFOV - zoomInSpeed * Time.deltaTime;
			if(newFOV < zoomFOV)
			{
				newFOV = zoomFOV;
			}
			cam.fieldOfView = newFOV;
		}
		else
		{
			currentFOV = cam.fieldOfView;
			newFOV = currentFOV + zoomOutSpeed * Time.deltaTime;
			if(newFOV > defaultFOV)
			{
				newFOV = defaultFOV;
			}
			cam.fieldOfView = newFOV;
		}

		if(toggleFlashlight)
		{
			if(spotlight.enabled)
			{
				spotlight.enabled = false;
			}
			else
			{
				spotlight.enabled = true;
			}
		}

		// tiltTimer grows toward tiltTime while leaning and shrinks to 0 otherwise. lerpAmount
		// drives both position and roll: with tiltTime 0.5, 0.25 seconds of leaning puts the
		// camera halfway to tiltPos at half of tiltRotate.
		if(!isGrabbed)
		{
			Vector3 currentCamEuler = Vector3.zero;
			float lerpAmount = 0;
			if(tilt)
			{
				tiltTimer += Time.deltaTime;
				if(tiltTimer > tiltTime)
				{
					tiltTimer = tiltTime;
				}

				lerpAmount = tiltTimer / tiltTime;
			}
			else
			{
				tiltTimer -= Time.deltaTime;
				if(tiltTimer < 0)
				{
					tiltTimer = 0;
				}

				lerpAmount = tiltTimer / tiltTime;
			}
			camParent.localPosition = Vector3.Lerp(defCamParentPos, tiltPos, lerpAmount);
			currentCamEuler = camParent.localEulerAngles;
			currentCamEuler.z = Mathf.Lerp(0, tiltRotate, lerpAmount);
			camParent.localEulerAngles = currentCamEuler;
		}

		// Cleared here as well, so a toggle is used once even when canControl stops the input
		// block from resetting it.
		toggleFlashlight = false;
	}

	public void grabbedPlayer()
	{
		canControl = false;
		zoom = false;
		tilt = false;
		spotlight.enabled = true;
		isGrabbed = true;
		flashlight.shineOnLisa();
		cam.GetComponent<Animator>().Play("grabbed");
		// This also stops dofChanger and any fadeDroning, so depth of field keeps its last values.
		StopAllCoroutines();

		bgSound.clip = lisaKill;
		bgSound.volume = 0.8f;
		bgSound.Play();
		float[] weights = new float[2];
		weights[0] = 0f;
		weights[1] = 1f;
		mixer.TransitionToSnapshots(snapshots, weights, 0f);

		// Removes any lean offset; the roll stays as it is, because the tilt code no longer runs
		// while grabbed.
		camParent.localPosition = defCamParentPos;
	}

	public void fucked()
	{
		bgSound.clip = playerFall;
		bgSound.Play();
	}

	public void droningStage1()
	{
		StartCoroutine(fadeDroning(0.35f, 2.5f));
	}

	public void droningStage2()
	{
		StartCoroutine(fadeDroning(0.5f, 2.5f));
	}

	public void playReverbBass()
	{
		bgSound.clip = bgReverbBass;
		bgSound.Play();
	}

	public void fadeDroning()
	{
		StartCoroutine(fadeDroning(0, 2.5f));
	}

	public void playFloorCreak()
	{
		// Gives 0 or 1, so a creak plays on roughly half of the calls.
		int num = Random.Range(0, 2);
		if(num == 1)
		{
			creaks.playAudio();
		}
	}

	IEnumerator dofChanger()
    {
        float yRot = 0;
        float xRot = 0;
        float lastYRot = 0;
        float lastXRot = 0;

        float deltaYRot = 0;
        float deltaXRot = 0;

        // The ranges are computed once when the coroutine starts.
        float dofRange = dofMaxDistance - dofMinDistance;
        float apertureRange = maxAperture - minAperture;

        float currentDOF = dofMaxDistance;

        Transform camTransform = cam.transform;
        while(true)
        {
            yRot = transform.localEulerAngles.y;
            xRot = camParent.localEulerAngles.x;

            // Turn rates in degrees per second, from yaw on this transform and pitch on the camera
            // parent. The focus only updates while both rates stay under their ceilings, so
            // looking around quickly holds the last focus.
            deltaYRot = Mathf.Abs(yRot - lastYRot) / Time.deltaTime;
            deltaXRot = Mathf.Abs(xRot - lastXRot) / Time.deltaTime;

            if(deltaYRot < dofYRotCeiling && deltaXRot < dofXRotCeiling)
            {
                RaycastHit hit;
                float raycastDOF;
                if(Physics.Raycast(camTransform.position, camTransform.forward, out hit, dofMaxDistance))
                {
                    raycastDOF = hit.distance;
                }
                else
                {
                    raycastDOF = dofMaxDistance;
                }

                // The focus moves toward the hit distance at dofChangeCloseSpeed when closing in
                // and dofChangeFarSpeed when pulling back, clamped so it never passes the target.
                if(currentDOF != raycastDOF)
                {
                    if(currentDOF > raycastDOF)
                    {
                        currentDOF -= dofChangeCloseSpeed * Time.deltaTime;
                        if(currentDOF < raycastDOF)
                        {
                            currentDOF = raycastDOF;
                        }
                    }
                    else
                    {
                        currentDOF += dofChangeFarSpeed * Time.deltaTime;
                        if(currentDOF > raycastDOF)
                        {
                            currentDOF = raycastDOF;
                        }
                    }
                }

                if(currentDOF < dofMinDistance)
                {
                    currentDOF = dofMinDistance;
                }

                // The aperture scales inversely with distance. For example, with min distance 1
                // and max 11, distance 6 gives ratio 0.5, halfway between minAperture and
                // maxAperture.
                float dofRatio = 1f - (currentDOF - dofMinDistance) / dofRange;
                dofFocalLength = currentDOF;
                dofAperture = apertureRange * dofRatio + minAperture;
                changeDof = true;
            }

            lastYRot = yRot;
            lastXRot = xRot;

            yield return null;
        }
    }

    /// <summary>
    /// Lerps from the volume at call time, so going from 0.35 to 0.5 over 2.5 seconds gives about
    /// 0.425 at 1.25 seconds.
    /// </summary>
    IEnumerator fadeDroning(float newVolume, float time)
    {
        float timer = 0;
        float oldVolume = bgDroning.volume;
        while(true)
        {
            timer += Time.deltaTime;

            if(timer >= time)
            {
                bgDroning.volume = newVolume;
                yield break;
            }

            bgDroning.volume = Mathf.Lerp(oldVolume, newVolume, timer / time);

            yield return null;
        }
    }

    void LateUpdate()
    {
        if(changeDof)
        {
            dof.focalLength = dofFocalLength;
            dof.aperture = dofAperture;
            changeDof = false;
        }
    }
}
