/*
 * Stand-in for the Unity engine: Transform, for a 2D game. Rotations turn about the z axis only;
 * a child's world position, rotation and scale compose its parents' as in Unity.
 */
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		internal float localAngle;
		Transform parentTransform;

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value); }
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		float worldAngle { get { return localAngle + (parentTransform == null ? 0f : parentTransform.worldAngle); } }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 eulerAngles
		{
			get { return new Vector3(0f, 0f, Mathf.Repeat(worldAngle, 360f)); }
			set { localAngle = value.z - (worldAngle - localAngle); }
		}

		public Quaternion rotation
		{
			get { return Quaternion.Euler(0f, 0f, worldAngle); }
			set { eulerAngles = value.eulerAngles; }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = localPosition + Turn(Vector3.Scale(localScale, point), localAngle);
			return parentTransform == null ? p : parentTransform.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = Turn((parentTransform == null ? point : parentTransform.InverseTransformPoint(point)) - localPosition, -localAngle);
			return new Vector3(Divide(p.x, localScale.x), Divide(p.y, localScale.y), Divide(p.z, localScale.z));
		}

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			Vector3 worldPosition = position, worldScale = lossyScale;
			float angle = worldAngle;
			bool wasActive = gameObject.activeInHierarchy;
			Attach(newParent);
			if (worldPositionStays)
			{
				position = worldPosition;
				localAngle = angle - (newParent == null ? 0f : newParent.worldAngle);
				Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
				localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
			}
			if (Engine.building || wasActive == gameObject.activeInHierarchy) return;
			if (wasActive) Engine.Deactivate(gameObject); else Engine.Activate(gameObject);
		}

		internal void Attach(Transform newParent)
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
		}

		/// <summary>
		/// The x and y of the argument are dropped, where Unity would also turn the object about
		/// those axes.
		/// </summary>
		public void Rotate(Vector3 eulerAngles) { localAngle += eulerAngles.z; }

		public void Translate(Vector3 translation, Space relativeTo = Space.Self)
		{
			position += relativeTo == Space.World ? translation : Turn(translation, worldAngle);
		}

		static Vector3 Turn(Vector3 v, float degrees)
		{
			float r = degrees * Mathf.Deg2Rad, cos = Mathf.Cos(r), sin = Mathf.Sin(r);
			return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
		}

		static float Divide(float a, float b) { return b == 0f ? 0f : a / b; }
	}
}
