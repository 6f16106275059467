/*
 * Drives the director through its opening fade, pause menu, sliders and closing fade, stepping
 * time with Wait and feeding keys with Press. Each test starts just after the scene's first frame,
 * so tests that need player control call Begin first. AssertPaused checks in one place that the
 * paused state matches the canvas, the event system, the time scale, mouse look, the cursor and
 * the mixer snapshot.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DirectorTests : SceneTest
{
	static Director director => Get<Director>("Director");

	[Fact]
	public void OpeningFadesTheBlackScreenOutThenGivesControl()
	{
		// The screen is nearly opaque after the first frame, about half at 1.5 s and clear by 3.1
		// s, so the fade-out takes roughly three seconds.
		Assert.InRange(director.blackScreen.GetColor("_TintColor").a, 0.99f, 1f);
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		Assert.False(Cursor.visible);
		Assert.False(director.fpsControl.enabled);
		Assert.False(director.extraBehavior.enabled);
		Assert.Single(Heard("mixer: Grabbed 0, Play 1, Paused 0 in 2 s"));
		Wait(1.5f);
		Assert.InRange(director.blackScreen.GetColor("_TintColor").a, 0.45f, 0.55f);
		Wait(1.6f);
		Assert.Equal(0, director.blackScreen.GetColor("_TintColor").a);
		// Control is still off after the fade ends and arrives by 4.1 s, the same wait that Begin
		// uses.
		Assert.False(director.fpsControl.enabled);
		Wait(1);
		Assert.True(director.fpsControl.enabled);
		Assert.True(director.extraBehavior.enabled);
	}

	[Fact]
	public void EscapePausesAndEscapeOrResumeUnpausesAndQuitQuits()
	{
		Begin();
		Press(KeyCode.Escape);
		AssertPaused(true);
		Assert.Single(Heard("♪ PauseSound: pause"));
		Wait(0.2f);
		Assert.InRange(director.menuBG.color.a, 0.3f, 0.7f);
		Wait(0.4f);
		Assert.Equal(1, director.menuFont.color.a);
		Press(KeyCode.Escape);
		Wait(0.6f);
		AssertRunning();
		Press(KeyCode.Escape);
		Wait(0.6f);
		Send("Director", "resumeGame");
		Wait(0.6f);
		AssertRunning();
		Send("Director", "quitGame");
		Assert.True(Application.quitting);
	}

	static void AssertRunning()
	{
		AssertPaused(false);
		Assert.Equal(0, director.menuBG.color.a);
	}

	static void AssertPaused(bool paused)
	{
		Assert.Equal(paused, director.canvas.enabled);
		Assert.Equal(paused, director.eventSystem.activeSelf);
		Assert.Equal(paused ? 0 : 1, Time.timeScale);
		Assert.Equal(!paused, director.fpsControl.canMouseLook);
		Assert.Equal(paused ? CursorLockMode.None : CursorLockMode.Locked, Cursor.lockState);
		Assert.Equal(paused, Cursor.visible);
		Assert.Equal(1, Weight(paused ? "Paused" : "Play"));
	}

	[Fact]
	public void EscapeIsIgnoredWhileTheMenuFadesAndForEighteenSecondsAfterTheGrab()
	{
		// There is no Begin here: Escape pauses even during the opening, and the second press 0.1
		// s later lands inside the menu fade, so time stays stopped.
		Press(KeyCode.Escape);
		Wait(0.1f);
		Press(KeyCode.Escape);
		Wait(0.6f);
		Assert.Equal(0, Time.timeScale);
		Press(KeyCode.Escape);
		Wait(0.6f);
		Send("Director", "playerIsGrabbed");
		// At 17.5 s after the grab, Escape is still ignored; 0.6 s later it pauses again, and
		// unpausing then returns to the Grabbed snapshot, not Play.
		Wait(17.5f);
		Press(KeyCode.Escape);
		Assert.Equal(1, Time.timeScale);
		Wait(0.6f);
		Press(KeyCode.Escape);
		Assert.Equal(0, Time.timeScale);
		Wait(0.6f);
		Press(KeyCode.Escape);
		Wait(0.6f);
		Assert.Equal(1, Weight("Grabbed"));
	}

	[Fact]
	public void SlidersSetLookSensitivityAndVolume()
	{
		Begin();
		Get<Slider>("MouseSlider").value = 5;
		Get<Slider>("VolumeSlider").value = 0.3f;
		Wait(0.1f);
		// With sensitivity 5, one 0.02 s frame of Mouse X at 1 is expected to turn the player 5
		// degrees.
		Input.SetAxis("Mouse X", 1);
		Wait(0.02f);
		Assert.Equal(5, Get<Transform>("Player").eulerAngles.y, 3);
		Assert.Equal(5, director.fpsControl.m_MouseLook.YSensitivity);
		Assert.Equal(0.3f, AudioListener.volume);
	}

	[Fact]
	public void FadeBlackInStopsTheDroningAndFadesTheCreditsIn()
	{
		Begin();
		Send("Director", "fadeBlackIn");
		Wait(1.4f);
		Assert.Equal(1, director.bgDroning.pitch);
		Wait(1.1f);
		Assert.InRange(director.blackScreen.GetColor("_TintColor").a, 0.55f, 0.7f);
		Assert.InRange(director.bgDroning.pitch, 0.45f, 0.55f);
		Assert.Equal(0, director.creditsScreen.GetFloat("_Alpha"));
		Wait(2);
		Assert.Equal(1, director.blackScreen.GetColor("_TintColor").a);
		Assert.Equal(0, director.bgDroning.pitch);
		Assert.InRange(director.creditsScreen.GetFloat("_Alpha"), 0.45f, 0.55f);
		Wait(1.6f);
		Assert.Equal(1, director.creditsScreen.GetFloat("_Alpha"));
	}
}
