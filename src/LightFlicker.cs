/*
 * Flickers a light by easing its intensity toward random targets that alternate between a high
 * band and a low band. Both bands are fractions of the light's intensity at Awake. The emitter's
 * emission color follows the current intensity as grey. go and stop turn flickering on and off,
 * and it also pauses while the light is disabled.
 */
using UnityEngine;

public class LightFlicker : MonoBehaviour 
{
	public float highCeilingPercent;
	public float highFloorPercent;
	public float lowCeilingPercent;
	public float lowFloorPercent;

	public float flickerDeltaCeiling;
	public float flickerDeltaFloor;

	public Transform emitter;
	public bool flicker;

	private float highRangeCeiling;
	private float highRangeFloor;
	private float lowRangeCeiling;
	private float lowRangeFloor;

	private Light theLight;

	private float intensityTarget;
	private float previousIntensity;
	private Material emitMat;

	private float timer;
	private float deltaTime;
	private string emitVar = "_EmissionColor";
	private int lowOrHigh;

	void Awake()
	{
		theLight = GetComponent<Light>();

		// The bands are fixed here from the starting intensity. For example, intensity 2 with
		// percents 0.8 and 1.2 gives a high band of 1.6 to 2.4.
		highRangeCeiling = highCeilingPercent * theLight.intensity;
		highRangeFloor = highFloorPercent * theLight.intensity;
		lowRangeCeiling = lowCeilingPercent * theLight.intensity;
		lowRangeFloor = lowFloorPercent * theLight.intensity;

		previousIntensity = theLight.intensity;
		deltaTime = Random.Range(flickerDeltaFloor, flickerDeltaCeiling);

		// Reading .material gives the emitter's renderer its own material instance.
		emitMat = emitter.GetComponent<Renderer>().material;
	}

	void Update()
	{
		if(flicker && theLight.enabled)
		{
			timer += Time.deltaTime;
			// At the end of each interval the light lands exactly on the target. It then picks the
			// next target from the other band and a new random interval. intensityTarget starts at
			// 0, so the first interval eases toward zero.
			if(timer >= deltaTime)
			{
				theLight.intensity = intensityTarget;
				emitMat.SetColor(emitVar, new Color(intensityTarget, intensityTarget, intensityTarget, intensityTarget));
				previousIntensity = intensityTarget;
				if(lowOrHigh == 0)
				{
					lowOrHigh = 1;
					intensityTarget = Random.Range(highRangeFloor, highRangeCeiling);
				}
				else
				{
					lowOrHigh = 0;
					intensityTarget = Random.Range(lowRangeFloor, lowRangeCeiling);
				}
				deltaTime = Random.Range(flickerDeltaFloor, flickerDeltaCeiling);
				timer = 0;
			}
			else
			{
				// Linear ease: for example, previous 2 and target 0.5 give 1.25 halfway through
				// the interval.
				float newIntensity = Mathf.Lerp(previousIntensity, intensityTarget, timer / deltaTime);
				theLight.intensity = newIntensity;
				emitMat.SetColor(emitVar, new Color(newIntensity, newIntensity, newIntensity, newIntensity));
			}
		}
	}

	public void go()
	{
		flicker = true;
	}

	public void stop()
	{
		flicker = false;
	}
}
