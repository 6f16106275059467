/*
 * Runs a scripted scare character: public methods switch lights, emission, fog, crying and body
 * visibility. grabPlayer places the character beside the player, parents the camera rig to the
 * hand bone and sets grabbedPlayer. From then on, Update keeps the rig aimed at the head bone and
 * detaches it after 6.5 seconds, while LateUpdate jitters the head. camParent is cached in Awake
 * from the main camera and shared by these steps.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.Characters.FirstPerson;

public class Lisa : MonoBehaviour {
	public Renderer body;
	public Transform handBone;
	public Transform headBone;

	public FirstPersonController camLookScript;
	public ExtraPlayerBehavior playerBehavior;

	public Light spotLight;
	public Light light1;
	public Light light2;
	public Light lamp;
	public Light hallwayLamp;
	public LensFlare spotlightFlare;
	public LensFlare flare1;
	public LensFlare flare2;

	public SoundArray crying;

	public Transform hallwayLampLightbulb;
	public Transform lampTransform;
	public Transform secondLightTransform;
	public Transform chandelierBulb;

	public AudioSource hallwayLightBuzzing;
	public AudioSource secondLightBuzzing;
	public AudioSource eating;

	private string twitchWalk = "twitchWalk";
	private Transform camParent;

	private bool grabbedPlayer;
	private float timer;
	private int counter;
	public float headShakeDelta;

	private Color myRed = new Color(0.5f, 0f, 0f);

	void Awake()
	{
		body.enabled = false;
		// Awake needs a main camera that has a parent transform, or camParent stays null and the
		// grab steps fail.
		camParent = Camera.main.transform.parent;
	}

	void Update()
	{
		if (grabbedPlayer) {
			timer += Time.deltaTime;
			if (timer >= 6.5f) {
				// Setting the parent to null makes this check false on later frames, so
				// playerBehavior is notified only once.
				if (camParent.parent != null) {
					camParent.parent = null;
					playerBehavior.fucked ();
				}
			}
			// The rig keeps facing the head bone even after it has been detached.
			camParent.LookAt (headBone);
		}
	}

	void LateUpdate()
	{
		Vector3 rnd = Vector3.zero;

		if (grabbedPlayer) {
			// counter flips each frame, so the head offset swings between the positive and the
			// negative range instead of always pushing one way.
			if (counter == 1) {
				counter = 0;
				rnd.x = Random.Range (0f, headShakeDelta);
				rnd.y = Random.Range (0f, headShakeDelta);
				rnd.z = Random.Range (0f, headShakeDelta);
			}
			else {
				counter = 1;
				rnd.x = Random.Range (0f, -headShakeDelta);
				rnd.y = Random.Range (0f, -headShakeDelta);
				rnd.z = Random.Range (0f, -headShakeDelta);
			}

			// Each axis gets at most half of headShakeDelta per frame; for example, a delta of 4
			// gives up to 2 degrees.
			headBone.localEulerAngles += rnd * 0.5f;
		}
	}

	public void grabPlayer()
	{
		camLookScript.stopHeadSway ();
		camLookScript.enabled = false;
		GetComponent<Animator> ().Play ("kill");
		playerBehavior.grabbedPlayer ();

		// The spot is taken from the player's position on the ground plane. For example, a player
		// at z 22 and x 1 gives (2, 0, 20) with yaw 270, and a player at z 5 gives (0, 0, 8) with
		// yaw 180.
		Vector3 lisaPos = playerBehavior.transform.position;
		Vector3 lisaRot = transform.localEulerAngles;
		lisaPos.y = 0f;
		if (lisaPos.z >= 19.26f) {
			lisaPos.z = 20f;
			if (lisaPos.x < 2f) {
				lisaPos.x = 2f;
			}
			lisaRot.y = 270f;
		}
		else {
			lisaPos.x = 0f;
			if (lisaPos.z < 8f) {
				lisaPos.z = 8f;
			}
			lisaRot.y = 180f;
		}
		transform.localEulerAngles = lisaRot;
		transform.position = lisaPos;
		body.enabled = true;
		// With a zero local offset, the camera rig rides exactly on the hand bone until Update
		// releases it.
		camParent.parent = handBone;
		camParent.localPosition = Vector3.zero;
		grabbedPlayer = true;
	}

	public void showLisa()
	{
		spotLight.color = Color.red;
		body.enabled = true;
		spotlightFlare.color = Color.red;
	}

	public void hideLisa()
	{
		light1.enabled = false;
		body.enabled = false;
		spotLight.enabled = false;
		spotlightFlare.enabled = false;
		// Clearing the emission color makes the bulb mesh stop looking lit after its light is off.
		chandelierBulb.GetComponent<Renderer>().material.SetColor("_EmissionColor", new Color(0, 0, 0, 0));
		RenderSettings.fogColor = Color.black;
	}

	public void hideBodyAndEat()
	{
		body.enabled = false;
		StartCoroutine (eatAfterDelay (1.5f));
	}

	public void playCrying()
	{
		crying.playLoop ();
	}

	public void stopCrying()
	{
		crying.stopPlayLoop ();
	}

	public void turnOffHallwayLight()
	{
		hallwayLamp.enabled = false;
		flare2.enabled = false;
		hallwayLampLightbulb.GetComponent<Renderer>().material.SetColor("_EmissionColor", new Color(0, 0, 0, 0));
		hallwayLightBuzzing.enabled = false;
		RenderSettings.fogColor = Color.black;
	}

	public void turnOffSecondLight()
	{
		light2.enabled = false;
		flare1.enabled = false;
		lamp.enabled = false;
		lampTransform.GetComponent<Renderer>().material.SetColor("_EmissionColor", new Color(0, 0, 0, 0));
		secondLightTransform.GetComponent<Renderer>().material.SetColor("_EmissionColor", new Color(0, 0, 0, 0));
		secondLightBuzzing.enabled = false;
		// A scale of zero removes indirect bounce lighting from the scene.
		DynamicGI.indirectScale = 0f;
	}

	public void redFog()
	{
		StartCoroutine (lerpFogToRed ());
	}

	/// <summary>
	/// Fades the fog from its current color to myRed over one second and sets the exact color on
	/// the last step.
	/// </summary>
	IEnumerator lerpFogToRed()
	{
		float timer = 0;
		float maxTime = 1f;
		Color defFogColor = RenderSettings.fogColor;
		for (;;) {
			timer += Time.deltaTime;
			if (timer >= maxTime) {
				RenderSettings.fogColor = myRed;
				break;
			}
			RenderSettings.fogColor = Color.Lerp (defFogColor, myRed, timer / maxTime);
			yield return null;
		}
	}

	/// <summary>
	/// The loop has no exit, so after landing at height 0.2 it keeps pinning the rig there every
	/// frame until the coroutine is stopped.
	/// </summary>
	IEnumerator dropCamera()
	{
		float timer = 0;
		float maxTime = 0.35f;
		Vector3 camStartPos = camParent.position;
		Vector3 camLandPos = new Vector3 (camParent.position.x, 0.2f, camParent.position.z);
		for (;;) {
			timer += Time.deltaTime;
			if (timer >= maxTime) {
				camParent.position = camLandPos;
			}
			else {
				camParent.position = Vector3.Lerp (camStartPos, camLandPos, timer / maxTime);
			}
			yield return null;
		}
	}

	IEnumerator eatAfterDelay(float delay)
	{
		yield return new WaitForSeconds (delay);
		eating.Play ();
	}
}
