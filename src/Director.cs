/*
 * Runs the overall flow of play. When startFromBeginning is set, it freezes the player behind an
 * opaque black screen, fades the screen out, and hands back control after blackScreenFadeInTime.
 * Update toggles a pause menu with Escape and copies the menu's sliders into mouse sensitivity and
 * global volume every frame. Pausing and unpausing are coroutines that change the time scale,
 * cursor and mixer snapshot and fade the menu materials. disablePausing blocks Escape while such a
 * fade runs, and for 18 seconds after the player is grabbed. The ending fades the black screen
 * back in, drops the drone's pitch and fades in the credits.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.Characters.FirstPerson;

public class Director : MonoBehaviour 
{
	public ScreenSpaceAmbientOcclusion ssao;
	public bool startFromBeginning;
	public float blackScreenFadeOutTime;
	public float blackScreenFadeInTime;
	public float creditsFadeInTime;
	public Material blackScreen;
	
	public Material creditsScreen;
	public Renderer creditsRenderer;

	public FirstPersonController fpsControl;
    public ExtraPlayerBehavior extraBehavior;

	public AudioSource bgDroning;
	public AudioMixer mixer;
	/// <summary>
	/// Chosen by the weights array: index 0 after the player is grabbed, 1 during normal play, 2
	/// while paused.
	/// </summary>
	public AudioMixerSnapshot[] snapshots;

	public float menuFadeTime;
	public Material menuBG;
	public Material menuFont;
	public Canvas canvas;
	public GameObject eventSystem;
	public Slider mouseSlider;
	public Slider volumeSlider;
	public AudioSource bgPause;
	public AudioClip clipPause;
	public AudioClip clipUnPause;

	private string _tintColor = "_TintColor";
	private string _color = "_Color";
	private string _alpha = "_Alpha";
	private string _tint = "_Tint";
	/// <summary>
	/// Shared by Awake and both pause coroutines as the menu materials' color; after Awake only its
	/// alpha changes.
	/// </summary>
	private Color color;

	private bool paused;
	public bool disablePausing;

	private bool playerGrabbed;
	private float[] weights;

	private Coroutine c_pause;

	void Awake()
	{
		Cursor.lockState = CursorLockMode.Locked;
		Cursor.visible = false;

		// With startFromBeginning the tint alpha starts at 1, an opaque screen that fadeBlackOut
		// clears in Start; otherwise it starts transparent.
		if(startFromBeginning)
		{
			fpsControl.enabled = false;
            extraBehavior.enabled = false;
			color = Color.white;
			color.a = 1;
			blackScreen.SetColor(_tintColor, color);
		}
		else
		{
			color = Color.white;
			color.a = 0;
			blackScreen.SetColor(_tintColor, color);
		}

		// Menu materials start fully transparent, and pauseGame fades their alpha up from here.
		color.a = 0;
		menuBG.color = color;
		menuFont.color = color;

		canvas.enabled = false;
		eventSystem.SetActive(false);

		creditsScreen.SetFloat(_alpha, 0);

		weights = new float[3];
	}

	void Start()
	{
		if(startFromBeginning) 
		{
			fadeBlackOut();
			StartCoroutine(giveControlToPlayer(blackScreenFadeInTime));
		}

		weights[0] = 0f;
		weights[1] = 1f;
		weights[2] = 0f;
		// Puts the whole blend on snapshot 1 over 2 seconds.
		mixer.TransitionToSnapshots(snapshots, weights, 2f);
	}

	void Update()
	{
		// Pausing
		if(Input.GetKeyDown(KeyCode.Escape)&& !disablePausing)
		{
			if(paused)
			{
				c_pause = StartCoroutine(unPauseGame());
			}
			else
			{
				c_pause = StartCoroutine(pauseGame());
			}
		}

		// Copied every frame, even while paused, so slider changes in the menu take effect at
		// once.
		fpsControl.m_MouseLook.XSensitivity = mouseSlider.value;
		fpsControl.m_MouseLook.YSensitivity = mouseSlider.value;
		AudioListener.volume = volumeSlider.value;
	}

	public void fadeBlackIn()
	{
		StartCoroutine(fadeIn(blackScreen, blackScreenFadeInTime, 0, _tintColor));
		fadeCreditsIn();
	}

	public void fadeBlackOut()
	{
		StartCoroutine(fadeOut(blackScreen, blackScreenFadeOutTime, 0, _tintColor));
	}

	public void fadeCreditsIn()
	{
		StartCoroutine(fadeOutDroning(1.5f));
		// The credits start one second before the black fade's duration ends, both timed from the
		// same call.
		StartCoroutine(creditsFadeIn(blackScreenFadeInTime - 1f));
	}

	/// <summary>
	/// The timer counts down from fadeTime, so alpha goes from 1 to 0. For example, fadeTime 4 with
	/// 1 second elapsed gives 0.75. The final frame sets exactly 0, and only alpha changes, never
	/// RGB.
	/// </summary>
	IEnumerator fadeOut(Material mat, float fadeTime, float delay, string colorVar)
	{
		if(delay != 0)
			yield return new WaitForSeconds(delay);

		float timer = fadeTime;
		Color color = mat.GetColor(colorVar);
		while(true)
		{
			timer -= Time.deltaTime;
			if(timer <= 0)
			{
				color.a = 0;
				mat.SetColor(colorVar, color);
				break;
			}
			color.a = Mathf.Lerp(0f, 1f, timer / fadeTime);
			mat.SetColor(colorVar, color);
			yield return null;
		}
	}

	/// <summary>
	/// Mirror of fadeOut: alpha rises from 0 to 1, so for example fadeTime 4 with 1 second elapsed
	/// gives 0.25. On the black screen this makes the view go dark.
	/// </summary>
	IEnumerator fadeIn(Material mat, float fadeTime, float delay, string colorVar)
	{
		if(delay != 0)
			yield return new WaitForSeconds(delay);

		float timer = fadeTime;
		Color color = mat.GetColor(colorVar);
		while(true)
		{
			timer -= Time.deltaTime;
			if(timer <= 0)
			{
				color.a = 1;
				mat.SetColor(colorVar, color);
				break;
			}
			color.a = Mathf.Lerp(1f, 0f, timer / fadeTime);
			mat.SetColor(colorVar, color);
			yield return null;
		}
	}

	/// <summary>
	/// Same countdown lerp as fadeIn, applied to the credits material's _Alpha float.
	/// </summary>
	IEnumerator creditsFadeIn(float delay)
	{
		yield return new WaitForSeconds(delay);
		float timer = creditsFadeInTime;

		while(true)
		{
			timer -= Time.deltaTime;
			if(timer <= 0)
			{
				creditsScreen.SetFloat(_alpha, 1);
				break;
			}
			creditsScreen.SetFloat(_alpha, Mathf.Lerp(1f, 0f, timer / creditsFadeInTime));
			yield return null;
		}
	}

	IEnumerator giveControlToPlayer(float waitTime)
	{
		float timer = waitTime;
		while(true)
		{
			timer -= Time.deltaTime;
			if(timer <= 0)
			{
				fpsControl.enabled = true;
                extraBehavior.enabled = true;
				break;
			}	
			yield return null;
		}	
	}

	/// <summary>
	/// Pitch slides from 1 to 0 over 2 seconds after the delay; halfway gives 0.5. The source is
	/// left at pitch 0 rather than stopped.
	/// </summary>
	IEnumerator fadeOutDroning(float delay)
	{
		yield return new WaitForSeconds(delay);
		float timer = 2f;

		while(true)
		{
			timer -= Time.deltaTime;
			if(timer <= 0)
			{
				bgDroning.pitch = 0;
				yield break;
			}
			bgDroning.pitch = Mathf.Lerp(0f, 1f, timer / 2f);
			yield return null;
		}
	}

	IEnumerator pauseGame()
	{
		// Set first so Escape cannot start the opposite coroutine during this fade; it is cleared
		// only when the fade ends.
		disablePausing = true;

		canvas.enabled = true;
		eventSystem.SetActive(true);
		paused = true;
		// With timeScale 0, Time.deltaTime is 0, so the fade below steps by Time.fixedDeltaTime,
		// which timeScale does not change. A deltaTime-based timer would never finish here.
		Time.timeScale = 0;

		fpsControl.canMouseLook = false;

		Cursor.lockState = CursorLockMode.None;
		Cursor.visible = true;

		bgPause.clip = clipPause;
		bgPause.Play();

		weights[0] = 0f;
		weights[1] = 0f;
		weights[2] = 1f;
		mixer.TransitionToSnapshots(snapshots, weights, 0f);

		float timer = menuFadeTime;
		while(true)
		{
			timer -= Time.fixedDeltaTime;
			if(timer <= 0)
			{
				color.a = 1;
				menuBG.color = color;
				menuFont.color = color;
				disablePausing = false;
				yield break;
			}
			else
			{
				color.a = Mathf.Lerp(1f, 0f, timer / menuFadeTime);
				menuBG.color = color;
				menuFont.color = color;
				yield return null;
			}
		}	
	}

	IEnumerator unPauseGame()
	{
		disablePausing = true;

		Cursor.lockState = CursorLockMode.Locked;
		Cursor.visible = false;

		bgPause.clip = clipUnPause;
		bgPause.Play();
		// Goes back to snapshot 0 if the player was grabbed, otherwise to the normal snapshot 1,
		// with no transition time.
		if(playerGrabbed)
		{
			weights[0] = 1f;
			weights[1] = 0f;
			weights[2] = 0f;
		}
		else
		{
			weights[0] = 0f;
			weights[1] = 1f;
			weights[2] = 0f;
		}
		mixer.TransitionToSnapshots(snapshots, weights, 0f);

		float timer = menuFadeTime;
		while(true)
		{
			timer -= Time.fixedDeltaTime;
			if(timer <= 0)
			{
				color.a = 0;
				menuBG.color = color;
				menuFont.color = color;
				paused = false;
				canvas.enabled = false;
				eventSystem.SetActive(false);
				disablePausing = false;
				// Time scale and mouse look come back only after the fade finishes, so the game
				// stays frozen while the menu fades out.
				Time.timeScale = 1f;
				fpsControl.canMouseLook = true;
				yield break;
			}
			else
			{
				color.a = Mathf.Lerp(0f, 1f, timer / menuFadeTime);
				menuBG.color = color;
				menuFont.color = color;
				yield return null;
			}
		}		
	}

	/// <summary>
	/// Stops the running pause coroutine before starting the unpause, so an unfinished pause fade
	/// cannot later set alpha to 1 or clear disablePausing.
	/// </summary>
	public void resumeGame()
	{
		StopCoroutine(c_pause);
		c_pause = StartCoroutine(unPauseGame());
	}
	public void quitGame()
	{
		Application.Quit();
	}

	public void playerIsGrabbed()
	{
		playerGrabbed = true;
        StartCoroutine(tempDisablePausing());
	}

    IEnumerator tempDisablePausing()
    {
        Debug.Log("aksjdkals");
        disablePausing = true;
        // WaitForSeconds uses scaled time, so this wait does not advance while the game is paused.
        yield return new WaitForSeconds(18f);
        disablePausing = false;
    }
}
