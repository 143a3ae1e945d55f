// Stand-in for the Unity engine: plain physics over collider boxes: trigger enter/exit and raycasts. No collision
// response and no Collision events.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Physics
	{
		private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		/// <summary> A collider's box in world space: centre, axes and half size along them </summary>
		private struct Box
		{
			public Vector3 center;
			public Vector3[] axes;
			public Vector3 half;
		}

		private static Box WorldBox(Collider collider)
		{
			collider.LocalBox(out Vector3 center, out Vector3 half);
			Transform t = collider.transform;
			Vector3 scale = t.lossyScale;
			Quaternion rotation = collider.Round ? Quaternion.identity : t.rotation;
			return new Box
			{
				center = t.position + rotation * Vector3.Scale(scale, center),
				axes = new[] { rotation * Vector3.right, rotation * Vector3.up, rotation * Vector3.forward },
				half = new Vector3(Mathf.Abs(half.x * scale.x), Mathf.Abs(half.y * scale.y), Mathf.Abs(half.z * scale.z))
			};
		}

		private static float Radius(Box box, Vector3 axis)
		{
			return box.half.x * Mathf.Abs(Vector3.Dot(box.axes[0], axis)) + box.half.y * Mathf.Abs(Vector3.Dot(box.axes[1], axis))
				+ box.half.z * Mathf.Abs(Vector3.Dot(box.axes[2], axis));
		}

		/// <summary> Separating axis test of two oriented boxes </summary>
		private static bool Overlap(Box a, Box b)
		{
			List<Vector3> axes = new List<Vector3>(a.axes.Concat(b.axes));
			foreach (Vector3 u in a.axes)
			{
				foreach (Vector3 v in b.axes)
				{
					Vector3 cross = Vector3.Cross(u, v);
					if (cross.sqrMagnitude > 1e-6f)
					{
						axes.Add(cross.normalized);
					}
				}
			}
			Vector3 between = b.center - a.center;
			return axes.All(axis => Mathf.Abs(Vector3.Dot(between, axis)) < Radius(a, axis) + Radius(b, axis));
		}

		private static List<Collider> LiveColliders()
		{
			return Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToList();
		}

		/// <summary> One physics step: bodies move, then each pair with a trigger that starts or stops overlapping is told </summary>
		internal static void Step(float deltaTime)
		{
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
			{
				if (!body.isKinematic)
				{
					if (body.useGravity)
					{
						body.velocity += gravity * deltaTime;
					}
					body.transform.position += body.velocity * deltaTime;
				}
			}

			List<Collider> colliders = LiveColliders();
			Dictionary<Collider, Box> boxes = colliders.ToDictionary(c => c, WorldBox);
			Dictionary<Collider, Rigidbody> bodies = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i];
					Collider b = colliders[j];
					// Colliders of one body never meet, as the parts of a compound collider don't.
					bool sameBody = bodies[a] != null && bodies[a] == bodies[b];
					if ((a.isTrigger || b.isTrigger) && !sameBody && Overlap(boxes[a], boxes[b]))
					{
						now.Add(touching.Contains((b, a)) ? (b, a) : (a, b));
					}
				}
			}

			HashSet<(Collider, Collider)> before = touching;
			touching = now;
			foreach ((Collider a, Collider b) in now.Where(pair => !before.Contains(pair)).ToList())
			{
				Engine.SendToObject(a.gameObject, "OnTriggerEnter", b);
				Engine.SendToObject(b.gameObject, "OnTriggerEnter", a);
			}
			// A pair that went apart is told; one whose collider was disabled or destroyed is dropped silently, as in Unity.
			foreach ((Collider a, Collider b) in before.Where(pair => !now.Contains(pair)).ToList())
			{
				if (boxes.ContainsKey(a) && boxes.ContainsKey(b))
				{
					Engine.SendToObject(a.gameObject, "OnTriggerExit", b);
					Engine.SendToObject(b.gameObject, "OnTriggerExit", a);
				}
			}
		}

		internal static void Reset()
		{
			touching = new HashSet<(Collider, Collider)>();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Raycast(ray, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);
		}

		/// <summary> The nearest collider box on a layer in the mask; a ray that starts inside a box does not hit it </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{
			hitInfo = new RaycastHit();
			float nearest = maxDistance;
			bool hit = false;
			foreach (Collider collider in LiveColliders())
			{
				if ((layerMask & (1 << collider.gameObject.layer)) == 0 || collider.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore)
				{
					continue;
				}
				Box box = WorldBox(collider);
				if (RayBox(ray, box, out float distance, out Vector3 normal) && distance <= nearest)
				{
					nearest = distance;
					hit = true;
					hitInfo = new RaycastHit { collider = collider, distance = distance, point = ray.GetPoint(distance), normal = normal };
				}
			}
			return hit;
		}

		/// <summary> Slab test in the box's own axes </summary>
		private static bool RayBox(Ray ray, Box box, out float distance, out Vector3 normal)
		{
			float enter = 0f;
			float exit = float.MaxValue;
			normal = Vector3.zero;
			distance = 0f;
			Vector3 offset = box.center - ray.origin;
			for (int i = 0; i < 3; i++)
			{
				float along = Vector3.Dot(box.axes[i], offset);
				float speed = Vector3.Dot(box.axes[i], ray.direction);
				float half = i == 0 ? box.half.x : i == 1 ? box.half.y : box.half.z;
				if (Mathf.Abs(speed) < 1e-6f)
				{
					if (Mathf.Abs(along) > half)
					{
						return false;
					}
					continue;
				}
				float t1 = (along - half) / speed;
				float t2 = (along + half) / speed;
				if (t1 > t2)
				{
					float swap = t1;
					t1 = t2;
					t2 = swap;
				}
				if (t1 > enter)
				{
					enter = t1;
					normal = box.axes[i] * -Mathf.Sign(speed);
				}
				exit = Mathf.Min(exit, t2);
				if (enter > exit)
				{
					return false;
				}
			}
			distance = enter;
			return enter > 0f;
		}
	}
}
