/*
 * Checks the first-person rig: zoom, flashlight toggle and aim, lean, depth-of-field focus,
 * walking and looking, the footstep and creak relays, and the droning cues. Most tests call Begin
 * so input is live, set axes with Input.SetAxis, and read camera, transform and effect values
 * after a Wait. Several focus and aim numbers rest on the gaze meeting a wall at z 24.75.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class PlayerTests : SceneTest
{
	[Fact]
	public void HoldingFire2ZoomsInAndLettingGoZoomsOut()
	{
		Begin();
		Camera cam = Get<Camera>("Camera");
		Input.SetAxis("Fire2", 1);
		Wait(0.25f);
		// Holding Fire2 narrows the view from 60 to 30 and releasing widens it back. Widening is
		// quicker: by 0.25 s it has reached 45, while narrowing has only reached 50.
		Assert.Equal(50, cam.fieldOfView, 1);
		Wait(1);
		Assert.Equal(30, cam.fieldOfView);
		Input.SetAxis("Fire2", 0);
		Wait(0.25f);
		Assert.Equal(45, cam.fieldOfView, 1);
		Wait(1);
		Assert.Equal(60, cam.fieldOfView);
	}

	[Fact]
	public void WalkingCancelsTheZoom()
	{
		Begin();
		Input.SetAxis("Fire2", 1);
		Wait(1);
		Input.SetAxis("Vertical", 1);
		Wait(0.25f);
		Assert.Equal(45, Get<Camera>("Camera").fieldOfView, 1);
	}

	[Fact]
	public void EachPressOfFire1TogglesTheSpotlightOnce()
	{
		Begin();
		Light spotlight = Get<Light>("Flashlight");
		// Holding Fire1 over many frames toggles the light once; a release frame is needed before
		// the next press counts.
		Input.SetAxis("Fire1", 1);
		Wait(0.5f);
		Assert.False(spotlight.enabled);
		Input.SetAxis("Fire1", 0);
		Wait(0.02f);
		Input.SetAxis("Fire1", 1);
		Wait(0.02f);
		Assert.True(spotlight.enabled);
	}

	[Fact]
	public void APositiveHorizontalAxisLeansTheRigAndLettingGoStraightensIt()
	{
		Begin();
		Transform rig = Get<Transform>("CamParent");
		Input.SetAxis("Horizontal", 1);
		Wait(0.2f);
		AssertNear(new Vector3(0.15f, 1.575f, 0), rig.localPosition);
		Assert.Equal(5, rig.localEulerAngles.z, 1);
		Wait(0.3f);
		AssertNear(new Vector3(0.3f, 1.55f, 0), rig.localPosition);
		Assert.Equal(10, rig.localEulerAngles.z, 3);
		Input.SetAxis("Horizontal", -1);
		Wait(0.5f);
		AssertNear(new Vector3(0, 1.6f, 0), rig.localPosition);
		Assert.Equal(0, rig.localEulerAngles.z, 3);
	}

	[Fact]
	public void FocusEasesToWhereTheStillGazeHits()
	{
		Begin();
		DepthOfField dof = Get<DepthOfField>("Camera");
		Assert.Equal(24.75f, dof.focalLength, 2);
		Place(0, 20);
		Wait(0.5f);
		Assert.InRange(dof.focalLength, 19.5f, 20.1f);
		Wait(2);
		Assert.Equal(4.75f, dof.focalLength, 2);
		// The expected aperture fits 0.2 + 0.6 × (1 − (focalLength − 1) / 29), so a focal length
		// of 4.75 gives about 0.72, 1 gives 0.8 and 30 gives 0.2.
		Assert.Equal(0.2f + 0.6f * (1 - 3.75f / 29), dof.aperture, 3);
		Place(0, 24.6f);
		Wait(1);
		// At z 24.6 the wall is only 0.15 ahead, yet focus is expected to stop at 1.
		Assert.Equal(1, dof.focalLength, 3);
		Assert.Equal(0.8f, dof.aperture, 3);
		Get<Transform>("Player").eulerAngles = new Vector3(0, 180, 0);
		Wait(7);
		Assert.Equal(30, dof.focalLength, 3);
		Assert.Equal(0.2f, dof.aperture, 3);
	}

	[Fact]
	public void AFastTurnKeepsTheFocus()
	{
		Begin();
		Input.SetAxis("Mouse X", 1);
		Place(0, 20);
		Wait(1);
		Assert.Equal(24.75f, Get<DepthOfField>("Camera").focalLength, 2);
	}

	[Fact]
	public void FlashlightSitsAtItsPointAndAimsWhereTheGazeHits()
	{
		Begin();
		Place(0, 22);
		Get<Transform>("Player").eulerAngles = new Vector3(0, 40, 0);
		Wait(1);
		Transform flashlight = Get<Transform>("Flashlight");
		// From z 22 at a 40 degree heading, the gaze crosses 2.75 to the wall and drifts 2.75 ×
		// tan 40° ≈ 2.3075 sideways, at eye height 1.6.
		Vector3 wallHit = new Vector3(2.3075f, 1.6f, 24.75f);
		AssertNear(Get<Transform>("FlashlightPoint").position, flashlight.position);
		AssertNear((wallHit - flashlight.position).normalized, flashlight.forward);
		// Looking back, the gaze ray hits nothing and the beam holds its last target.
		Get<Transform>("Player").eulerAngles = new Vector3(0, 200, 0);
		Wait(1);
		AssertNear((wallHit - flashlight.position).normalized, flashlight.forward);
	}

	[Fact]
	public void AxesWalkAndTurnAndCameraEventsRelayFootstepsAndCreaks()
	{
		Begin();
		Transform player = Get<Transform>("Player");
		Input.SetAxis("Vertical", 1);
		Wait(0.1f);
		Assert.NotEqual(0, Get<Transform>("Camera").localPosition.y);
		Wait(0.9f);
		AssertNear(new Vector3(0, 0, 1.5f), player.position);
		Input.SetAxis("Vertical", 0);
		Input.SetAxis("Mouse X", 1);
		Input.SetAxis("Mouse Y", 1);
		Wait(0.02f);
		// One frame of Mouse X and Mouse Y at 1 gives 2 degrees of yaw and pitches the rig up to
		// 358.
		Assert.Equal(2, player.eulerAngles.y, 3);
		Assert.Equal(358, Get<Transform>("CamParent").localEulerAngles.x, 3);
		Send("Camera", "PlayFootStepAudio");
		Assert.Single(Heard("♪ Player: step"));
		for (int i = 0; i < 40; i++)
		{
			Send("Camera", "playFloorCreak");
		}
		// Only some of the 40 calls are expected to creak, between 8 and 32.
		Assert.InRange(Heard("♪ Player: creak").Length, 8, 32);
	}

	[Fact]
	public void DroningCuesFadeTheDroningAndTheBassPlays()
	{
		AudioSource droning = Get<AudioSource>("Droning");
		Send("Player", "droningStage1");
		Wait(1.25f);
		Assert.InRange(droning.volume, 0.6f, 0.75f);
		Wait(1.3f);
		Assert.Equal(0.35f, droning.volume);
		Send("Player", "droningStage2");
		Wait(2.6f);
		Assert.Equal(0.5f, droning.volume);
		Send("Player", "fadeDroning");
		Wait(2.6f);
		Assert.Equal(0, droning.volume);
		Send("Player", "playReverbBass");
		Assert.Single(Heard("♪ Sound: reverbBass"));
	}
}
