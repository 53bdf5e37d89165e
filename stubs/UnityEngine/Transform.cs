// Stand-in for the Unity engine: Transform and RectTransform. World position = parent's position +
// local position; rotation and scale are not inherited.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Transform : Component, IEnumerable
    {
        internal Vector3 m_LocalPosition;
        internal Quaternion m_Rotation = Quaternion.identity;
        internal Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localScale = Vector3.one;

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Vector3 position
        {
            // World position adds the parent's position only; Unity also applies the parent's
            // rotation and scale.
            get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
            set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
        }
        /// <summary>
        /// Rotation is stored as given and not combined with the parent's, unlike Unity, where
        /// rotation is world-space and composes with the parents.
        /// </summary>
        public Quaternion rotation { get { return m_Rotation; } set { m_Rotation = value; } }
        public Vector3 eulerAngles { get { return m_Rotation.eulerAngles; } set { m_Rotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return m_Rotation * Vector3.forward; } set { m_Rotation = Quaternion.LookRotation(value); } }
        public Vector3 up { get { return m_Rotation * Vector3.up; } }

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
        public Transform root { get { var t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            var world = position;
            bool was = gameObject.activeInHierarchy;
            if (m_Parent != null) m_Parent.children.Remove(this);
            m_Parent = p;
            if (p != null) p.children.Add(this);
            // With worldPositionStays only the position is kept; Unity also keeps the world
            // rotation and scale.
            if (worldPositionStays) position = world;
            Engine.ActiveChanged(gameObject, was);
        }

        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition)
        {
            var dir = worldPosition - position;
            if (dir != Vector3.zero) m_Rotation = Quaternion.LookRotation(dir);
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        /// <summary>Puts another transform (a RectTransform) in this one's place, keeping the hierarchy.</summary>
        internal Transform ReplaceWith(Transform t)
        {
            var go = gameObject;
            t.m_LocalPosition = m_LocalPosition; t.m_Rotation = m_Rotation; t.localScale = localScale;
            t.m_Parent = m_Parent;
            if (m_Parent != null) m_Parent.children[m_Parent.children.IndexOf(this)] = t;
            t.children.AddRange(children);
            foreach (var c in children) c.m_Parent = t;
            go.components[go.components.IndexOf(this)] = t;
            t.gameObject = go;
            go.transform = t;
            destroyed = true;
            return t;
        }
    }

    public partial class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
            set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
        }
    }

    public class UnityException : System.Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
