// Stand-in for the Unity engine's Transform (UnityEngine): local position, rotation and scale under a
// parent, with world values computed from the parent chain; children in sibling order.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 m_LocalPosition = Vector3.zero;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;
		internal Transform parentRaw;
		internal readonly List<Transform> children = new List<Transform>();

		protected Transform()
		{
		}

		// ---- local values ----

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set
			{
				m_LocalPosition = value;
			}
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set
			{
				m_LocalRotation = Quaternion.Normalize(value);
			}
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set
			{
				m_LocalScale = value;
			}
		}

		public Vector3 localEulerAngles
		{
			get { return m_LocalRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		internal void CopyLocalFrom(Transform other)
		{
			m_LocalPosition = other.m_LocalPosition;
			m_LocalRotation = other.m_LocalRotation;
			m_LocalScale = other.m_LocalScale;
		}

		// ---- world values ----

		public Vector3 position
		{
			get { return parentRaw == null ? m_LocalPosition : parentRaw.TransformPoint(m_LocalPosition); }
			set { localPosition = parentRaw == null ? value : parentRaw.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentRaw == null ? m_LocalRotation : parentRaw.rotation * m_LocalRotation; }
			set { localRotation = parentRaw == null ? value : Quaternion.Inverse(parentRaw.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		// Like the engine's, exact only without skew (rotated parents with non-uniform scale).
		public Vector3 lossyScale
		{
			get { return parentRaw == null ? m_LocalScale : Vector3.Scale(parentRaw.lossyScale, m_LocalScale); }
		}

		internal void SetWorldScale(Vector3 worldScale)
		{
			if (parentRaw == null)
			{
				localScale = worldScale;
				return;
			}
			localScale = Divide(worldScale, parentRaw.lossyScale);
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
			set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
				return parentRaw == null ? local : parentRaw.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get { return localToWorldMatrix.inverse; }
		}

		private static Vector3 Divide(Vector3 v, Vector3 s)
		{
			return new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);
		}

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = m_LocalRotation * Vector3.Scale(position, m_LocalScale) + m_LocalPosition;
			return parentRaw == null ? p : parentRaw.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = parentRaw == null ? position : parentRaw.InverseTransformPoint(position);
			return Divide(Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition), m_LocalScale);
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		public Vector3 InverseTransformDirection(Vector3 direction)
		{
			return Quaternion.Inverse(rotation) * direction;
		}

		public Vector3 InverseTransformVector(Vector3 vector)
		{
			Vector3 v = parentRaw == null ? vector : parentRaw.InverseTransformVector(vector);
			return Divide(Quaternion.Inverse(m_LocalRotation) * v, m_LocalScale);
		}

		// ---- movement ----

		public void Translate(Vector3 translation)
		{
			Translate(translation, Space.Self);
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			if (relativeTo == Space.World)
			{
				position += translation;
			}
			else
			{
				position += TransformDirection(translation);
			}
		}

		public void Rotate(Vector3 eulers)
		{
			Rotate(eulers, Space.Self);
		}

		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self)
			{
				localRotation = m_LocalRotation * q;
			}
			else
			{
				rotation = q * rotation;
			}
		}

		public void Rotate(Vector3 axis, float angle)
		{
			Rotate(axis, angle, Space.Self);
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if (relativeTo == Space.Self)
			{
				localRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);
			}
			else
			{
				rotation = Quaternion.AngleAxis(angle, axis) * rotation;
			}
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Transform target)
		{
			if (target != null)
			{
				LookAt(target.position, Vector3.up);
			}
		}

		public void LookAt(Vector3 worldPosition)
		{
			LookAt(worldPosition, Vector3.up);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude < 1e-12f)
			{
				return;
			}
			rotation = Quaternion.LookRotation(dir, worldUp);
		}

		// ---- hierarchy ----

		public Transform parent
		{
			get { return parentRaw; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, parentRaw))
			{
				return;
			}
			if (parent != null && parent.IsChildOf(this))
			{
				Debug.LogError("Cannot make " + name + " a child of its own descendant " + parent.name + ".");
				return;
			}
			GameObject go = gameObject;
			if (parent != null && parent.gameObject.sceneRecord != null && go.sceneRecord == null && !EngineHost.s_CreatingAsset)
			{
				Debug.LogError("Setting the parent of a transform which resides in a Prefab Asset is disabled (" + name + ").");
				return;
			}
			Vector3 wp = position;
			Quaternion wr = rotation;
			Vector3 ws = lossyScale;
			bool wasLive = go.IsLive;
			SetParentRaw(parent);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				SetWorldScale(ws);
			}
			if (parent != null && parent.gameObject.sceneRecord != null && parent.gameObject.sceneRecord != go.sceneRecord)
			{
				SceneManagement.SceneManager.SetSceneOfHierarchy(go, parent.gameObject.sceneRecord);
			}
			bool nowLive = go.IsLive;
			if (!wasLive && nowLive)
			{
				EngineHost.ActivateHierarchy(go);
			}
			else if (wasLive && !nowLive)
			{
				EngineHost.DeactivateHierarchy(go);
			}
		}

		// Links parent and child only: no world values kept, no messages, no scene change.
		internal void SetParentRaw(Transform parent)
		{
			if (parentRaw != null)
			{
				parentRaw.children.Remove(this);
			}
			else if (gameObject != null && gameObject.sceneRecord != null)
			{
				gameObject.sceneRecord.roots.Remove(gameObject);
			}
			parentRaw = parent;
			if (parent != null)
			{
				parent.children.Add(this);
			}
			else if (gameObject != null && gameObject.sceneRecord != null && !gameObject.m_Destroyed)
			{
				gameObject.sceneRecord.roots.Add(gameObject);
			}
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentRaw != null)
				{
					t = t.parentRaw;
				}
				return t;
			}
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= children.Count)
			{
				// Throws ArgumentOutOfRangeException here; Unity throws UnityException with this
				// message.
				throw new System.ArgumentOutOfRangeException("index", "Transform child out of bounds");
			}
			return children[index];
		}

		public Transform Find(string name)
		{
			// A null name gives null in this stub, unlike Unity, which throws
			// ArgumentNullException.
			if (name == null)
			{
				return null;
			}
			if (name.Length == 0)
			{
				return this;
			}
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0)
				{
					continue;
				}
				if (part == "..")
				{
					current = current.parentRaw;
					if (current == null)
					{
						return null;
					}
					continue;
				}
				Transform next = null;
				foreach (Transform child in current.children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		[System.Obsolete("FindChild has been deprecated. Use Find instead.")]
		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public bool IsChildOf(Transform parent)
		{
			if (parent == null)
			{
				return false;
			}
			for (Transform t = this; t != null; t = t.parentRaw)
			{
				if (ReferenceEquals(t, parent))
				{
					return true;
				}
			}
			return false;
		}

		public void SetSiblingIndex(int index)
		{
			if (parentRaw != null)
			{
				List<Transform> list = parentRaw.children;
				list.Remove(this);
				list.Insert(System.Math.Max(0, System.Math.Min(index, list.Count)), this);
				return;
			}
			GameObject go = gameObject;
			if (go.sceneRecord != null)
			{
				List<GameObject> roots = go.sceneRecord.roots;
				roots.Remove(go);
				roots.Insert(System.Math.Max(0, System.Math.Min(index, roots.Count)), go);
			}
		}

		public void SetAsFirstSibling()
		{
			SetSiblingIndex(0);
		}

		public IEnumerator GetEnumerator()
		{
			// Walks a copy of the children taken now, so reparenting inside a foreach does not
			// shift it; Unity's enumerator reads the live children by index.
			return children.ToArray().GetEnumerator();
		}
	}
}
