// Stand-in for the Unity engine (not Unity's code): axis-aligned box colliders, trigger volumes that a
// character controller walks into, and the gaze raycast.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Rotation and scale of the transform are ignored here, unlike Unity's box collider.
	/// </summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		internal HashSet<CharacterController> inside = new HashSet<CharacterController>();

		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		internal bool Contains(Vector3 point)
		{
			Vector3 offset = point - (transform.position + center);
			return Math.Abs(offset.x) <= size.x / 2 && Math.Abs(offset.y) <= size.y / 2 && Math.Abs(offset.z) <= size.z / 2;
		}
	}

	public class CharacterController : Collider
	{
		public Vector3 velocity;

		public void Move(Vector3 motion)
		{
			// Moves with no collision, unlike Unity's Move, which stops at colliders and returns
			// collision flags.
			transform.position += motion;
			velocity = Time.deltaTime == 0 ? Vector3.zero : motion / Time.deltaTime;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		/// <summary>
		/// Sends OnTriggerEnter to a trigger's object when a controller comes inside it.
		/// </summary>
		internal static void EnterTriggers()
		{
			List<CharacterController> controllers = Engine.Active<CharacterController>();
			foreach (BoxCollider box in Engine.Active<BoxCollider>())
			{
				if (!box.isTrigger)
				{
					continue;
				}
				foreach (CharacterController controller in controllers)
				{
					if (!box.enabled || !controller.enabled || !box.Contains(controller.transform.position))
					{
						box.inside.Remove(controller);
					}
					else if (box.inside.Add(controller))
					{
						box.gameObject.SendMessage("OnTriggerEnter", controller);
					}
				}
			}
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(origin, direction, out hitInfo, float.PositiveInfinity);

		/// <summary>
		/// The nearest enabled solid box along the ray; a miss resets hitInfo to its default.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			direction = direction.normalized;
			BoxCollider nearest = null;
			float nearestDistance = maxDistance;
			foreach (BoxCollider box in Engine.Active<BoxCollider>())
			{
				if (!box.enabled || box.isTrigger)
				{
					continue;
				}
				Vector3 center = box.transform.position + box.center;
				// A ray that starts inside a box hits it at distance 0 here, unlike Unity, which
				// misses colliders that contain the origin.
				float near = 0;
				float far = nearestDistance;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					float low = (center[i] - box.size[i] / 2 - origin[i]) / direction[i];
					float high = (center[i] + box.size[i] / 2 - origin[i]) / direction[i];
					near = Math.Max(near, Math.Min(low, high));
					far = Math.Min(far, Math.Max(low, high));
				}
				if (near <= far)
				{
					nearest = box;
					nearestDistance = near;
				}
			}
			if (nearest == null)
			{
				return false;
			}
			hitInfo.point = origin + direction * nearestDistance;
			hitInfo.distance = nearestDistance;
			hitInfo.collider = nearest;
			return true;
		}
	}
}
