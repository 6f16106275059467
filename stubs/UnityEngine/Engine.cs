// Stand-in for the Unity engine (not Unity's code): the frame loop the host drives, time, input and the
// engine's global settings.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static int frame;

		/// <summary>
		/// Runs one frame of the given length: Awake, Start, trigger volumes, Update, coroutines, LateUpdate.
		/// </summary>
		public static void Frame(float seconds)
		{
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.now += Time.deltaTime;
			Time.unscaledNow += seconds;

			List<MonoBehaviour> behaviours = Behaviours();
			foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.awoken).ToList())
			{
				behaviour.awoken = true;
				behaviour.Call("Awake");
			}
			foreach (MonoBehaviour behaviour in behaviours.Where(b => b.enabled && !b.started).ToList())
			{
				behaviour.started = true;
				behaviour.Call("Start");
			}

			Physics.EnterTriggers();
			Call("Update");
			foreach (Coroutine coroutine in coroutines.ToList())
			{
				if (!coroutine.done && coroutine.lastFrame < frame && Time.now >= coroutine.resumeAt)
				{
					coroutine.Step();
				}
			}
			coroutines.RemoveAll(c => c.done);
			Call("LateUpdate");
			Input.keys.Clear();
		}

		/// <summary>
		/// Forgets every object and puts every static setting back.
		/// </summary>
		public static void Reset()
		{
			GameObject.all.Clear();
			coroutines.Clear();
			frame = 0;
			Time.deltaTime = 0;
			Time.now = 0;
			Time.unscaledNow = 0;
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
			Input.keys.Clear();
			Input.axes.Clear();
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
			Application.quitting = false;
			RenderSettings.fogColor = new Color(0.5f, 0.5f, 0.5f);
			RenderSettings.fogDensity = 0.01f;
			DynamicGI.indirectScale = 1;
			AudioListener.volume = 1;
			Random.InitState(Environment.TickCount);
		}

		internal static List<T> Active<T>() => GameObject.all.Where(g => g.active).SelectMany(g => g.components.OfType<T>()).ToList();

		static List<MonoBehaviour> Behaviours() => Active<MonoBehaviour>();

		static void Call(string method)
		{
			foreach (MonoBehaviour behaviour in Behaviours())
			{
				if (behaviour.enabled && behaviour.started && behaviour.gameObject.active)
				{
					behaviour.Call(method);
				}
			}
		}
	}

	public static class Time
	{
		internal static double now;
		internal static double unscaledNow;

		public static float deltaTime;
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		public static float time => (float)now;
	}

	public enum KeyCode
	{
		None,
		Escape
	}

	public static class Input
	{
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();

		/// <summary>
		/// The host presses a key for the next frame.
		/// </summary>
		public static void PressKey(KeyCode key)
		{
			keys.Add(key);
		}

		/// <summary>
		/// The host holds an axis at a value until it sets it again.
		/// </summary>
		public static void SetAxis(string axisName, float value)
		{
			axes[axisName] = value;
		}

		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
	}

	public enum CursorLockMode
	{
		None,
		Locked,
		Confined
	}

	public static class Cursor
	{
		public static CursorLockMode lockState;
		public static bool visible = true;
	}

	public static class Application
	{
		/// <summary>
		/// Set by Quit; the host's loop ends on it.
		/// </summary>
		public static bool quitting;

		public static void Quit()
		{
			Console.WriteLine("Application.Quit");
			quitting = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class RenderSettings
	{
		public static Color fogColor = new Color(0.5f, 0.5f, 0.5f);
		public static float fogDensity = 0.01f;
	}

	public static class DynamicGI
	{
		public static float indirectScale = 1;
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type)
		{
		}
	}
}
