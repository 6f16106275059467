using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh engine and the example's scene after its first frame; what the stand-in's
/// speaker and mixer print is kept for the test to read.
/// </summary>
public abstract class SceneTest
{
	readonly StringWriter printed = new StringWriter();

	protected SceneTest()
	{
		Engine.Reset();
		UnityEngine.Random.InitState(7);
		Console.SetOut(printed);
		Program.BuildScene();
		Engine.Frame(Program.FrameTime);
	}

	protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

	protected static void Send(string name, string message) => GameObject.Find(name).SendMessage(message);

	protected static void Wait(float seconds) => Program.Wait(seconds);

	/// <summary>
	/// Waits out the opening, after which the player has control.
	/// </summary>
	protected static void Begin() => Wait(4.1f);

	protected static void Press(KeyCode key)
	{
		Input.PressKey(key);
		Engine.Frame(Program.FrameTime);
	}

	protected static void Place(float x, float z)
	{
		GameObject.Find("Player").transform.position = new Vector3(x, 0, z);
	}

	protected static Color Emission(string name) => Get<Renderer>(name).material.GetColor("_EmissionColor");

	protected static float Weight(string snapshot) => Get<Director>("Director").mixer.FindSnapshot(snapshot).weight;

	protected string[] Heard(string start) => printed.ToString().Split('\n').Where(line => line.StartsWith(start)).ToArray();

	protected static void AssertNear(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + ", got " + actual);
	}
}
