// Stand-in for the Unity engine (not Unity's code): objects, components, the transform hierarchy and
// coroutines, as the scripts in src/ use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>
		/// This gives the bare name, whereas Unity's Object.ToString adds the type in parentheses,
		/// as in "Player (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() => name;
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();

		public Transform transform;
		public string tag = "Untagged";
		public bool activeSelf = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		internal bool active => activeSelf && (transform.parent == null || transform.parent.gameObject.active);

		/// <summary>
		/// Here Awake waits for the next Engine.Frame and RequireComponent is ignored; Unity runs
		/// Awake during AddComponent on an active object and adds required components itself.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T[] GetComponentsInChildren<T>() => transform.GetComponentsInChildren<T>();

		/// <summary>
		/// Only the flag changes here: OnEnable and OnDisable are not called and the object's
		/// coroutines keep running, whereas Unity calls those methods and stops the coroutines.
		/// </summary>
		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public bool CompareTag(string value) => tag == value;

		public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.active);

		public void SendMessage(string methodName) => Send(methodName, new object[0]);

		public void SendMessage(string methodName, object value) => Send(methodName, new[] { value });

		void Send(string methodName, object[] args)
		{
			bool received = false;
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
			{
				received |= behaviour.Call(methodName, args);
			}
			if (!received)
			{
				Debug.Log("SendMessage " + methodName + " has no receiver on " + name + "!");
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform => gameObject.transform;
		public override string name => gameObject.name;
		public string tag => gameObject.tag;

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

		public bool CompareTag(string value) => gameObject.CompareTag(value);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal bool awoken;
		internal bool started;

		internal bool Call(string methodName, params object[] args)
		{
			var key = (GetType(), methodName, args.Length);
			if (!methods.TryGetValue(key, out MethodInfo method))
			{
				method = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
				methods[key] = method;
			}
			if (method == null)
			{
				return false;
			}
			if (method.Invoke(this, args) is IEnumerator routine)
			{
				StartCoroutine(routine);
			}
			return true;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		public void StopCoroutine(Coroutine coroutine)
		{
			if (coroutine != null)
			{
				coroutine.done = true;
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine coroutine in Engine.coroutines.Where(c => c.owner == this))
			{
				coroutine.done = true;
			}
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 forward => rotation * Vector3.forward;

		public void LookAt(Transform target)
		{
			rotation = Quaternion.LookRotation(target.position - position);
		}

		/// <summary>
		/// Inactive children are included here, whereas Unity's GetComponentsInChildren() leaves
		/// them out unless includeInactive is true.
		/// </summary>
		public new T[] GetComponentsInChildren<T>()
		{
			return gameObject.components.OfType<T>().Concat(children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int lastFrame;
		internal double resumeAt;

		internal void Step()
		{
			lastFrame = Engine.frame;
			if (!routine.MoveNext())
			{
				done = true;
			}
			else if (routine.Current is WaitForSeconds wait)
			{
				resumeAt = Time.now + wait.seconds;
			}
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
