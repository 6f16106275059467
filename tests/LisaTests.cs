/*
 * Checks Lisa's grab, her placement, showing and hiding, and the light and fog cues, mostly by
 * sending her messages and reading the components they change. The grab test instead walks the
 * player through the first trigger and into the grab volume, so it depends on the trigger layout
 * that the staging tests cover.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

public class LisaTests : SceneTest
{
	static Lisa lisa => Get<Lisa>("Lisa");

	[Fact]
	public void WalkingIntoTheGrabHandsThePlayerToLisa()
	{
		Begin();
		// A short Fire1 press switches the flashlight off first, so the later checks show that the
		// grab turns it back on at intensity 4.
		Input.SetAxis("Fire1", 1);
		Wait(0.1f);
		Input.SetAxis("Fire1", 0);
		// Standing at z 3 fires the first trigger, which enables the grab volume; walking forward
		// from z 13 then enters that volume.
		Place(0, 3);
		Wait(0.1f);
		Place(0, 13);
		Input.SetAxis("Vertical", 1);
		Wait(0.5f);
		Assert.Equal(Vector3.zero, Get<Transform>("Camera").localPosition);
		Assert.False(Get<FirstPersonController>("Player").enabled);
		Assert.False(Get<ExtraPlayerBehavior>("Player").canControl);
		Light spotlight = Get<Light>("Flashlight");
		Assert.True(spotlight.enabled);
		Assert.Equal(4, spotlight.intensity);
		Assert.Same(Get<Transform>("Camera"), spotlight.transform.parent);
		Assert.Equal("grabbed", Get<Animator>("Camera").state);
		Assert.Equal("kill", Get<Animator>("Lisa").state);
		AudioSource sound = Get<AudioSource>("Sound");
		Assert.Equal("lisaKill", sound.clip.name);
		Assert.Equal(0.8f, sound.volume);
		Assert.Equal(1, Weight("Grabbed"));
		AssertNear(new Vector3(0, 0, Get<Transform>("Player").position.z), lisa.transform.position);
		Assert.True(lisa.body.enabled);
		Transform rig = Get<Transform>("CamParent");
		// The rig hangs from the hand bone and faces the head bone until it is let go 6.4 s later.
		Assert.Same(lisa.handBone, rig.parent);
		AssertNear((lisa.headBone.position - rig.position).normalized, rig.forward);
		Assert.NotEqual(Vector3.zero, lisa.headBone.localEulerAngles);
		Wait(6.4f);
		Assert.Null(rig.parent);
		Wait(1);
		Assert.Single(Heard("♪ Sound: playerFall"));
	}

	[Fact]
	public void LisaStandsBeforeThePlayerByWhereTheGrabHappens()
	{
		// Two starting spots give two placements: from (1, 19.5) she stands at (2, 0, 20) facing
		// 270 degrees, and from (-3, 5) at (0, 0, 8) facing 180.
		Place(1, 19.5f);
		Send("Lisa", "grabPlayer");
		AssertNear(new Vector3(2, 0, 20), lisa.transform.position);
		Assert.Equal(270, lisa.transform.eulerAngles.y, 2);
		Place(-3, 5);
		Send("Lisa", "grabPlayer");
		AssertNear(new Vector3(0, 0, 8), lisa.transform.position);
		Assert.Equal(180, lisa.transform.eulerAngles.y, 2);
	}

	[Fact]
	public void LisaShowsHidesAndEats()
	{
		Send("Lisa", "showLisa");
		Assert.Equal(Color.red, lisa.spotLight.color);
		Assert.Equal(Color.red, lisa.spotlightFlare.color);
		Assert.True(lisa.body.enabled);
		Send("Lisa", "hideLisa");
		Assert.False(lisa.light1.enabled);
		Assert.False(lisa.body.enabled);
		Assert.False(lisa.spotLight.enabled);
		Assert.False(lisa.spotlightFlare.enabled);
		Assert.Equal(new Color(0, 0, 0, 0), Emission("Chandelier"));
		Assert.Equal(Color.black, RenderSettings.fogColor);
		Send("Lisa", "showLisa");
		Send("Lisa", "hideBodyAndEat");
		Assert.False(lisa.body.enabled);
		// The eating sound starts between 1.4 and 1.6 s after hideBodyAndEat.
		Wait(1.4f);
		Assert.Empty(Heard("♪ Eating: eating"));
		Wait(0.2f);
		Assert.Single(Heard("♪ Eating: eating"));
	}

	[Fact]
	public void LisaTurnsTheLightsOffAndFogsRed()
	{
		Send("Lisa", "turnOffHallwayLight");
		Assert.False(lisa.hallwayLamp.enabled);
		Assert.False(lisa.flare2.enabled);
		Assert.Equal(new Color(0, 0, 0, 0), Emission("HallwayBulb"));
		Assert.False(lisa.hallwayLightBuzzing.enabled);
		Assert.Equal(Color.black, RenderSettings.fogColor);
		Send("Lisa", "turnOffSecondLight");
		Assert.False(lisa.light2.enabled);
		Assert.False(lisa.flare1.enabled);
		Assert.False(lisa.lamp.enabled);
		Assert.Equal(new Color(0, 0, 0, 0), Emission("LampShade"));
		Assert.Equal(new Color(0, 0, 0, 0), Emission("SecondBulb"));
		Assert.False(lisa.secondLightBuzzing.enabled);
		Assert.Equal(0, DynamicGI.indirectScale);
		Send("Lisa", "redFog");
		// The red fog eases from black to (0.5, 0, 0) in about a second, with red near half at 0.5
		// s.
		Wait(0.5f);
		Assert.InRange(RenderSettings.fogColor.r, 0.2f, 0.3f);
		Wait(0.6f);
		Assert.Equal(new Color(0.5f, 0, 0), RenderSettings.fogColor);
	}
}
