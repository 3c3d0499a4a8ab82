// Stand-in for the Unity 4 engine (UnityEngine): box colliders, ray casts and sphere overlaps against
// axis-aligned boxes, and a perspective camera that maps screen pixels to rays and back.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;

		// The collider's world box; the transform's rotation is ignored.
		internal virtual void Bounds(out Vector3 min, out Vector3 max) { min = max = transform.position; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.TransformPoint(center), s = Vector3.Scale(size, transform.lossyScale) / 2;
			s = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
			min = c - s;
			max = c + s;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 2;

		// Enabled colliders on objects active in the scene.
		static IEnumerable<Collider> Colliders()
		{
			foreach (GameObject go in Engine.Objects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider && ((Collider)c).enabled && !c.destroyed)
							yield return (Collider)c;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, Mathf.Infinity, ~(1 << IgnoreRaycastLayer));
		}

		// The nearest collider in front of the ray's origin on a layer of the mask; a box that holds
		// the origin is not hit.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit { distance = Mathf.Infinity };
			foreach (Collider c in Colliders()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				Vector3 min, max;
				c.Bounds(out min, out max);
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				if (!Slab(ray.origin.x, ray.direction.x, min.x, max.x, ref near, ref far)
				|| !Slab(ray.origin.y, ray.direction.y, min.y, max.y, ref near, ref far)
				|| !Slab(ray.origin.z, ray.direction.z, min.z, max.z, ref near, ref far))
					continue;
				if (near < 0 || near > far || near > distance || near >= hitInfo.distance)
					continue;
				hitInfo = new RaycastHit { collider = c, distance = near, point = ray.GetPoint(near) };
			}
			return hitInfo.collider != null;
		}

		static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
		{
			if (Mathf.Abs(d) < 1e-8f)
				return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
			if (t1 > near) near = t1;
			if (t2 < far) far = t2;
			return near <= far;
		}

		// Every collider whose box comes within radius of the point.
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Colliders()) {
				Vector3 min, max;
				c.Bounds(out min, out max);
				Vector3 nearest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
				if (Vector3.Distance(nearest, position) <= radius)
					found.Add(c);
			}
			return found.ToArray();
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;

		// The enabled camera tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.Objects())
					if (go.tag == "MainCamera" && go.activeInHierarchy) {
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled)
							return c;
					}
				return null;
			}
		}

		float TanHalf { get { return Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		// Screen pixels from the bottom left; the ray starts on the near plane.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 view = new Vector3((position.x / Screen.width * 2 - 1) * TanHalf * Aspect, (position.y / Screen.height * 2 - 1) * TanHalf, 1);
			Vector3 dir = transform.rotation * view;
			return new Ray(transform.position + dir * nearClipPlane, dir);
		}

		// Screen pixels from the bottom left, and z the depth in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((v.x / (v.z * TanHalf * Aspect) + 1) / 2 * Screen.width, (v.y / (v.z * TanHalf) + 1) / 2 * Screen.height, v.z);
		}
	}
}
