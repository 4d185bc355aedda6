/*
 * Stand-in for the Unity engine: 2D colliders and point queries. A point hits the enabled
 * colliders of active objects on the mask's layers; circle radius and box size are scaled by the
 * object's lossy scale (boxes stay axis-aligned).
 */
using System.Collections.Generic;

namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		internal abstract bool Contains(Vector2 point);
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override bool Contains(Vector2 point)
		{
			Vector3 scale = transform.lossyScale;
			float r = radius * System.Math.Max(System.Math.Abs(scale.x), System.Math.Abs(scale.y));
			return ((Vector3)point - (Vector3)(Vector2)transform.position).sqrMagnitude <= r * r;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);

		internal override bool Contains(Vector2 point)
		{
			Vector3 scale = transform.lossyScale, centre = transform.position;
			return System.Math.Abs(point.x - centre.x) <= System.Math.Abs(size.x * scale.x) / 2f
				&& System.Math.Abs(point.y - centre.y) <= System.Math.Abs(size.y * scale.y) / 2f;
		}
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
		{
			Collider2D[] hits = OverlapPointAll(point, layerMask);
			return hits.Length == 0 ? null : hits[0];
		}

		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers)
		{
			List<Collider2D> hits = new List<Collider2D>();
			foreach (GameObject go in Engine.objects)
				if ((layerMask & 1 << go.layer) != 0 && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider2D && ((Collider2D)c).enabled && ((Collider2D)c).Contains(point)) hits.Add((Collider2D)c);
			return hits.ToArray();
		}
	}
}
