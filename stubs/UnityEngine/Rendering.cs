// Stand-in for the Unity engine (not Unity's code): nothing is drawn; cameras, lights, materials,
// animators and the UI slider keep the values the scripts set.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Flags]
	public enum DepthTextureMode
	{
		None = 0,
		Depth = 1,
		DepthNormals = 2,
		MotionVectors = 4
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public DepthTextureMode depthTextureMode;

		public static Camera main => Engine.Active<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1;
		public float bounceIntensity = 1;
	}

	public class LensFlare : Behaviour
	{
		public Color color = Color.white;
		public float brightness = 1;
	}

	public class Renderer : Component
	{
		Material ownMaterial;

		public bool enabled = true;
		/// <summary>
		/// Gives a blank material named after the object on first use, unlike Unity, which copies
		/// the renderer's shared material.
		/// </summary>
		public Material material { get => ownMaterial ??= new Material(name); set => ownMaterial = value; }
	}

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, float> floats = new Dictionary<string, float>();

		public Material(string name)
		{
			this.name = name;
		}

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

		public void SetColor(string propertyName, Color value)
		{
			colors[propertyName] = value;
		}

		public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out Color value) ? value : new Color(0, 0, 0, 0);

		public void SetFloat(string propertyName, float value)
		{
			floats[propertyName] = value;
		}

		public float GetFloat(string propertyName) => floats.TryGetValue(propertyName, out float value) ? value : 0;

		public override string ToString() => name + " " + string.Join(" ", colors.Select(c => c.Key + " " + c.Value).Concat(floats.Select(f => f.Key + " " + f.Value)));
	}

	public class Canvas : Behaviour
	{
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();

		/// <summary>
		/// The state last played.
		/// </summary>
		public string state;
		public float speed = 1;

		public void Play(string stateName)
		{
			// Only records the name and nothing plays, unlike Unity.
			state = stateName;
		}

		public void SetBool(string parameterName, bool value)
		{
			bools[parameterName] = value;
		}

		public bool GetBool(string parameterName) => bools.TryGetValue(parameterName, out bool value) && value;

		public static int StringToHash(string parameterName) => parameterName.GetHashCode();
	}

	public class Animation : Behaviour
	{
		/// <summary>
		/// How often Play was called.
		/// </summary>
		public int plays;

		public void Play()
		{
			// Only counts the call, unlike Unity's Play, which starts the default clip and returns
			// a bool.
			plays++;
		}
	}
}

namespace UnityEngine.UI
{
	public class Slider : Behaviour
	{
		public float value;
	}
}
