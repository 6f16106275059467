/*
 * Awake records the starting intensities of a spotlight, point light and lens flare, plus the
 * scene fog color. turnLightsOff zeroes those lights and turnLightsOn restores them from the
 * recorded values. Turning the lights on also sets every Cockroach under cockroachesParent
 * skittering. Fog can be turned black instantly or over one second, and turnLightsOn restores its
 * recorded color. Awake has to run before turnLightsOn, because the restore reads the captured
 * values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cockroaches : MonoBehaviour 
{
	public Light spotlight;
	public Light pointLight;
	public Renderer lightBulb;
	public LensFlare flare;
	public Transform cockroachesParent;

	private Cockroach[] cockroaches;

	private float defFlareBrightness;

	private float defSpotlightIntensity;
	private float defSpotlightBounceIntensity;

	private float defPointLightIntensity;
	private float defPointLightBounceIntensity;

	private float defaultFogValue;
	private Color defFogColor;

	void Awake()
	{
		defFlareBrightness = flare.brightness;

		defSpotlightIntensity = spotlight.intensity;
		defSpotlightBounceIntensity = spotlight.bounceIntensity;

		defPointLightIntensity = pointLight.intensity;
		defPointLightBounceIntensity = pointLight.bounceIntensity;

		defaultFogValue = RenderSettings.fogDensity;
		defFogColor = RenderSettings.fogColor;

		// The list is collected once here, so turnLightsOn starts only the cockroaches found under
		// the parent at Awake.
		cockroaches = cockroachesParent.GetComponentsInChildren<Cockroach>();
	}

	public void turnLightsOff()
	{
		spotlight.intensity = 0;
		spotlight.bounceIntensity = 0;
		pointLight.intensity = 0;
		pointLight.bounceIntensity = 0;
		// Dims the bulb's emission to dark grey rather than black. Reading .material gives this
		// renderer its own material instance.
		lightBulb.material.SetColor("_EmissionColor", new Color(0.2f, 0.2f, 0.2f, 1f));
		flare.brightness = 0;
	}

	public void turnLightsOn()
	{
		for(int i = 0; i < cockroaches.Length; i++)
		{
			cockroaches[i].skitter();
		}
		spotlight.intensity = defSpotlightIntensity;
		spotlight.bounceIntensity = defSpotlightBounceIntensity;
		pointLight.intensity = defPointLightIntensity;
		pointLight.bounceIntensity = defPointLightBounceIntensity;
		lightBulb.material.SetColor("_EmissionColor", Color.white);
		flare.brightness = defFlareBrightness;
		RenderSettings.fogColor = defFogColor;
	}

	public void blackFog()
	{
		StartCoroutine(lerpFog());
	}

	public void blackFogSnap()
	{
		RenderSettings.fogColor = Color.black;
	}

	/// <summary>
	/// Lerps from whatever the fog color is when called, not from the stored default; the local
	/// defFogColor shadows the field. For example, at timer 0.5 the color is halfway to black.
	/// </summary>
	IEnumerator lerpFog()
	{
		float timer = 0;
		float maxTime = 1f;
		Color defFogColor = RenderSettings.fogColor;

		while(true)
		{
			timer += Time.deltaTime;
			if(timer >= maxTime)
			{
				RenderSettings.fogColor = Color.black;
				yield break;
			}
			else
			{
				RenderSettings.fogColor = Color.Lerp(defFogColor, Color.black, timer / maxTime);
				yield return null;
			}
		}
	}
}
