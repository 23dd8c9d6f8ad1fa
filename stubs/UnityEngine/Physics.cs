// A stand-in for the Unity engine, not the engine: sphere and box colliders, ray and sphere casts
// against them, and rigidbodies that move by their velocity. No gravity and no collision response.
using System;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool isTrigger;

		// The collider's nearest point to p (p itself inside), and its outward normal near p.
		internal abstract Vector3 ClosestPoint(Vector3 p);

		internal abstract Vector3 Normal(Vector3 p);

		// Where a sphere of the radius, sent from origin along direction, enters the shape grown by
		// the radius; negative when it misses.
		internal abstract float Enter(Vector3 origin, Vector3 direction, float radius);
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		float scaled => radius * Math.Max(transform.localScale.x, Math.Max(transform.localScale.y, transform.localScale.z));

		internal override Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 offset = p - transform.position;
			return offset.magnitude <= scaled ? p : transform.position + offset.normalized * scaled;
		}

		internal override Vector3 Normal(Vector3 p) => (p - transform.position).normalized;

		internal override float Enter(Vector3 origin, Vector3 direction, float radius)
		{
			Vector3 offset = origin - transform.position;
			float along = Vector3.Dot(offset, direction), reach = scaled + radius;
			float square = along * along - Vector3.Dot(offset, offset) + reach * reach;
			return square < 0 ? -1 : -along - Mathf.Sqrt(square);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);

		Vector3 half => new Vector3(size.x * transform.localScale.x, size.y * transform.localScale.y, size.z * transform.localScale.z) / 2;

		Vector3 Local(Vector3 p) => transform.rotation.inverse * (p - transform.position);

		internal override Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 local = Local(p), h = half;
			return transform.position + transform.rotation * new Vector3(Mathf.Clamp(local.x, -h.x, h.x), Mathf.Clamp(local.y, -h.y, h.y), Mathf.Clamp(local.z, -h.z, h.z));
		}

		// The face on the axis where p lies farthest out.
		internal override Vector3 Normal(Vector3 p)
		{
			Vector3 local = Local(p), h = half;
			int axis = 0;
			for (int i = 1; i < 3; i++)
			{
				if (Math.Abs(local[i]) - h[i] > Math.Abs(local[axis]) - h[axis])
				{
					axis = i;
				}
			}
			return transform.rotation * new Vector3(axis == 0 ? Math.Sign(local.x) : 0, axis == 1 ? Math.Sign(local.y) : 0, axis == 2 ? Math.Sign(local.z) : 0);
		}

		internal override float Enter(Vector3 origin, Vector3 direction, float radius)
		{
			Vector3 local = Local(origin), along = transform.rotation.inverse * direction, h = half;
			float near = 0, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(along[i]) < 1e-9f)
				{
					if (Math.Abs(local[i]) > h[i] + radius)
					{
						return -1;
					}
					continue;
				}
				float first = (-h[i] - radius - local[i]) / along[i], second = (h[i] + radius - local[i]) / along[i];
				near = Math.Max(near, Math.Min(first, second));
				far = Math.Min(far, Math.Max(first, second));
			}
			return near <= far ? near : -1;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;

		public Vector3 normal;

		public float distance;

		public Collider collider;

		public Transform transform => collider.transform;
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = -1)
		{
			return SphereCast(origin, 0, direction, out hitInfo, maxDistance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return SphereCast(ray.origin, 0, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		// The nearest first contact of the swept sphere within maxDistance, on a layer in the mask.
		// A collider that the start already touches is not found.
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			direction = direction.normalized;
			hitInfo = default(RaycastHit);
			foreach (GameObject found in Engine.scene)
			{
				Collider collider = found.collider;
				if (collider == null || (layerMask & 1 << found.layer) == 0 || (collider.ClosestPoint(origin) - origin).magnitude <= radius)
				{
					continue;
				}
				// From the grown shape's entry, step by the gap that is left until the sphere touches.
				float distance = collider.Enter(origin, direction, radius), gap = 1;
				for (int step = 0; step < 50 && distance >= 0 && gap > 1e-4f; step++)
				{
					Vector3 centre = origin + direction * distance;
					gap = (collider.ClosestPoint(centre) - centre).magnitude - radius;
					distance += gap > 1e-4f ? gap : 0;
				}
				if (distance < 0 || gap > 1e-4f || distance > maxDistance || (hitInfo.collider != null && distance >= hitInfo.distance))
				{
					continue;
				}
				Vector3 reached = origin + direction * distance;
				hitInfo = new RaycastHit { point = collider.ClosestPoint(reached), normal = collider.Normal(reached), distance = distance, collider = collider };
			}
			return hitInfo.collider != null;
		}
	}

	// At each fixed step a body that is not kinematic takes its forces, then its drag, then moves.
	public class Rigidbody : Component
	{
		public Vector3 velocity;

		public Vector3 angularVelocity;

		public bool useGravity = true;

		public bool isKinematic;

		public float mass = 1;

		public float drag;

		Vector3 force;

		public void AddForce(Vector3 force)
		{
			this.force = this.force + force;
		}

		internal void Step(float deltaTime)
		{
			if (!isKinematic)
			{
				velocity = (velocity + force / mass * deltaTime) * Mathf.Clamp(1 - drag * deltaTime, 0, 1);
				transform.position = transform.position + velocity * deltaTime;
			}
			force = Vector3.zero;
		}
	}
}
