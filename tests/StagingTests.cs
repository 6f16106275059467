using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class StagingTests : SceneTest
{
	[Fact]
	public void RoomLightsGoOffAndOnAndSetTheCockroachesSkittering()
	{
		Cockroaches room = Get<Cockroaches>("Cockroaches");
		Send("Cockroaches", "turnLightsOff");
		// Lights off zeroes the direct and bounce intensity of both lights, while the bulb's
		// emission drops only to 0.2 grey.
		Assert.Equal(0, room.spotlight.intensity + room.spotlight.bounceIntensity + room.pointLight.intensity + room.pointLight.bounceIntensity);
		Assert.Equal(new Color(0.2f, 0.2f, 0.2f), Emission("RoomBulb"));
		Assert.Equal(0, room.flare.brightness);
		Send("Cockroaches", "blackFogSnap");
		Assert.Equal(Color.black, RenderSettings.fogColor);
		Renderer[] roachParts = Get<Transform>("Roaches").GetComponentsInChildren<Renderer>();
		Assert.DoesNotContain(roachParts, part => part.enabled);
		Send("Cockroaches", "turnLightsOn");
		Assert.Equal(2, room.spotlight.intensity);
		Assert.Equal(3, room.spotlight.bounceIntensity + room.pointLight.intensity + room.pointLight.bounceIntensity);
		Assert.Equal(Color.white, Emission("RoomBulb"));
		Assert.Equal(1, room.flare.brightness);
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f), RenderSettings.fogColor);
		Assert.All(roachParts, part => Assert.True(part.enabled));
		Animator[] roaches = Get<Transform>("Roaches").GetComponentsInChildren<Animator>();
		bool moved = false;
		bool still = false;
		// Over 600 frames each roach's speed is either 0 or between 1 and 1.75, and both states
		// must be seen; && binds tighter than || in the check.
		for (int i = 0; i < 600; i++)
		{
			Engine.Frame(Program.FrameTime);
			foreach (Animator roach in roaches)
			{
				still |= roach.speed == 0;
				moved |= roach.speed != 0;
				Assert.True(roach.speed == 0 || roach.speed >= 1 && roach.speed <= 1.75f);
			}
		}
		Assert.True(moved && still);
		Wait(21);
		Assert.All(roaches, roach => Assert.Equal(0, roach.speed));
		Send("Cockroaches", "blackFog");
		Wait(0.5f);
		Assert.InRange(RenderSettings.fogColor.r, 0.2f, 0.3f);
		Wait(0.6f);
		Assert.Equal(Color.black, RenderSettings.fogColor);
	}

	[Fact]
	public void DoorBangsThenItsVolumePlaysTheCollideClip()
	{
		Animation door = Get<Animation>("Door");
		BoxCollider volume = Get<BoxCollider>("DoorTrigger");
		// startBangs disables the door volume at once and re-enables it between 3.7 and 4.4 s,
		// after three bangs. Entering the volume at z 9 then plays the collide clip.
		Send("Door", "startBangs");
		Assert.False(volume.enabled);
		Wait(1.3f);
		Assert.Equal(3, door.plays);
		Assert.Equal(3, Heard("♪ Door: bang").Length);
		Wait(2.4f);
		Assert.False(volume.enabled);
		Wait(0.7f);
		Assert.True(volume.enabled);
		Assert.Equal(3, door.plays);
		Place(0, 9);
		Wait(0.1f);
		Assert.Single(Heard("♪ Door: doorCollide"));
	}

	[Fact]
	public void FlickerEasesTheLightAndItsEmitterUntilStopped()
	{
		Light lamp = Get<Light>("FlickerLamp");
		Send("FlickerLamp", "go");
		Wait(0.1f);
		Assert.NotEqual(2, lamp.intensity);
		Assert.Equal(lamp.intensity, Emission("FlickerBulb").r);
		Send("FlickerLamp", "stop");
		float held = lamp.intensity;
		Wait(1);
		Assert.Equal(held, lamp.intensity);
	}

	[Fact]
	public void FlickerStaysInItsRangesAndRestsWhileTheLightIsOff()
	{
		Light lamp = Get<Light>("FlickerLamp");
		LightFlicker flicker = Get<LightFlicker>("FlickerLamp");
		// These strings must match LightFlicker's private field names; GetField returns null for a
		// renamed field, and the loop then throws.
		FieldInfo target = typeof(LightFlicker).GetField("intensityTarget", BindingFlags.Instance | BindingFlags.NonPublic);
		FieldInfo high = typeof(LightFlicker).GetField("lowOrHigh", BindingFlags.Instance | BindingFlags.NonPublic);
		Send("FlickerLamp", "go");
		Wait(0.5f);
		for (int i = 0; i < 300; i++)
		{
			Engine.Frame(Program.FrameTime);
			Assert.InRange(lamp.intensity, 0.2f, 2f);
			// When lowOrHigh is 1 the target lies between 1.6 and 2, otherwise between 0.2 and
			// 0.6.
			Assert.InRange((float)target.GetValue(flicker), (int)high.GetValue(flicker) == 1 ? 1.6f : 0.2f, (int)high.GetValue(flicker) == 1 ? 2f : 0.6f);
		}
		lamp.enabled = false;
		float held = lamp.intensity;
		Wait(1);
		Assert.Equal(held, lamp.intensity);
	}

	[Fact]
	public void WalkingIntoTheFirstTriggerSendsItsMessagesAfterTheirDelays()
	{
		Begin();
		BoxCollider grab = Get<BoxCollider>("GrabTrigger");
		Assert.False(grab.enabled);
		Input.SetAxis("Vertical", 1);
		// Walking forward for 1.8 s reaches the first trigger, which turns the room light off,
		// enables the grab volume and disables itself; the door's first bang comes about a second
		// later.
		Wait(1.8f);
		Input.SetAxis("Vertical", 0);
		Assert.Equal(0, Get<Light>("RoomSpotlight").intensity);
		Assert.True(grab.enabled);
		Assert.False(Get<BoxCollider>("FirstTrigger").enabled);
		Assert.Equal(0, Get<Animation>("Door").plays);
		Wait(1);
		Assert.Equal(1, Get<Animation>("Door").plays);
	}

	[Fact]
	public void TriggersIgnoreOthersAndAOneTimeTriggerFiresOnce()
	{
		Light room = Get<Light>("RoomSpotlight");
		// An untagged player is ignored. Placing the player at (0, 0) between entries takes the
		// controller out of the box, so the next entry counts as new.
		GameObject.Find("Player").tag = "Untagged";
		Place(0, 3);
		Wait(0.1f);
		Assert.Equal(2, room.intensity);
		Place(0, 0);
		Wait(0.1f);
		GameObject.Find("Player").tag = "Player";
		Place(0, 3);
		Wait(0.1f);
		Assert.Equal(0, room.intensity);
		// After the lights come back on, entering again leaves them on, because the first trigger
		// disabled itself.
		Send("Cockroaches", "turnLightsOn");
		Place(0, 0);
		Wait(0.1f);
		Place(0, 3);
		Wait(0.1f);
		Assert.Equal(2, room.intensity);
	}

	[Fact]
	public void WomansStepsSoundOnlyWhileHerBodyShows()
	{
		Send("Woman", "playShoeStep");
		Send("Woman", "playFootStep");
		Assert.Empty(Heard("♪ Woman"));
		Send("Woman", "enableBody");
		Assert.True(Get<Renderer>("WomanBody").enabled);
		Send("Woman", "playShoeStep");
		Send("Woman", "playFootStep");
		Assert.Single(Heard("♪ Woman: shoeStep"));
		Assert.Single(Heard("♪ Woman: footStep"));
		Send("Woman", "disableBody");
		Assert.False(Get<Renderer>("WomanBody").enabled);
		Send("Woman", "enableSteps");
		Assert.True(Get<Animator>("Woman").GetBool("Enabled"));
		Send("Woman", "disableSteps");
		Assert.False(Get<Animator>("Woman").GetBool("Enabled"));
	}

	[Fact]
	public void CryingSourceSlidesWithThePlayersXAndStaysPastThree()
	{
		AudioSource crying = Get<AudioSource>("CryingSource");
		Assert.Equal(-6.02f, crying.transform.localPosition.z, 3);
		Assert.Equal(0.8f, crying.volume, 3);
		// Player x values of 0, 2.25 and 2.99 give a source z of -6.02, 3.79 and an unchecked
		// value, and volumes of 0.8, 0.65 and 0.5. Just past x 3 the source jumps to z 13.6 and
		// the volume holds at 0.5.
		Place(2.25f, 0);
		Wait(0.02f);
		Assert.Equal(3.79f, crying.transform.localPosition.z, 2);
		Assert.Equal(0.65f, crying.volume, 3);
		Place(2.99f, 0);
		Wait(0.02f);
		Assert.Equal(0.5f, crying.volume, 2);
		Place(3.01f, 0);
		Wait(0.02f);
		Assert.Equal(13.6f, crying.transform.localPosition.z, 3);
		Assert.Equal(0.5f, crying.volume, 3);
	}

	[Fact]
	public void BottleRelaysToItsSourceAndTheCameraGetsADepthTexture()
	{
		AudioSource bottle = Get<AudioSource>("Bottle");
		Send("Bottle", "play");
		Assert.True(bottle.isPlaying);
		Assert.Single(Heard("♪ Bottle: bottleRoll"));
		Send("Bottle", "stop");
		Assert.False(bottle.isPlaying);
		Send("Bottle", "disable");
		Assert.False(bottle.enabled);
		Assert.Equal(DepthTextureMode.Depth, Get<Camera>("Camera").depthTextureMode);
	}

	[Fact]
	public void CryingLoopsClipAfterClipFadingInUntilStopped()
	{
		AudioSource crying = Get<AudioSource>("Crying");
		Send("Lisa", "playCrying");
		Assert.Single(Heard("♪ Crying"));
		Assert.InRange(crying.volume, 0, 0.01f);
		// After 1.05 s a second clip has started and the volume is about half; stopCrying then
		// sets the volume to 1, and no further clip follows.
		Wait(1.05f);
		Assert.InRange(crying.volume, 0.45f, 0.6f);
		Assert.Equal(2, Heard("♪ Crying").Length);
		Send("Lisa", "stopCrying");
		Assert.Equal(1, crying.volume);
		Wait(2);
		Assert.Equal(2, Heard("♪ Crying").Length);
		Send("Lisa", "playCrying");
		Wait(1.05f);
		// stopPlayLoopImmediate also ends the loop, but it leaves the volume where the fade had
		// it.
		Send("Crying", "stopPlayLoopImmediate");
		Wait(2);
		Assert.Equal(4, Heard("♪ Crying").Length);
		Assert.InRange(crying.volume, 0.45f, 0.6f);
	}

	[Fact]
	public void SoundArrayNeverPlaysTheSameClipTwiceInARow()
	{
		for (int i = 0; i < 60; i++)
		{
			Send("Door", "playAudio");
		}
		string[] bangs = Heard("♪ Door");
		Assert.Equal(3, bangs.Distinct().Count());
		// Skip(1) shifts indexes by one, so bangs[i] is the line before each bang, and any match
		// is a repeat.
		Assert.DoesNotContain(bangs.Skip(1).Where((bang, i) => bang == bangs[i]), bang => true);
	}
}
