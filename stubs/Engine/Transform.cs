// Stand-in for the engine's Transform: the hierarchy, world and local position, rotation about z,
// scale, Translate, Rotate and child lookups.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        Vector3 m_LocalPosition;
        Vector3 m_LocalEuler;
        Vector3 m_LocalScale = Vector3.one;

        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                // The world position, turn and size stay as they are, as the engine does.
                if (ReferenceEquals(value, m_Parent)) return;
                Vector3 pos = position, scale = lossyScale;
                float angle = WorldAngle();
                SetParentLocal(value);
                position = pos;
                m_LocalEuler.z = angle - (m_Parent != null ? m_Parent.WorldAngle() : 0f);
                Vector3 ps = m_Parent != null ? m_Parent.lossyScale : Vector3.one;
                m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
        }

        internal void SetParentLocal(Transform value)
        {
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = value;
            if (value != null) value.m_Children.Add(this);
        }

        public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }
        public int childCount { get { return m_Children.Count; } }
        public Transform GetChild(int index) { return m_Children[index]; }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Vector3 localEulerAngles { get { return m_LocalEuler; } set { m_LocalEuler = value; } }

        public Vector3 lossyScale
        {
            get
            {
                if (m_Parent == null) return m_LocalScale;
                Vector3 p = m_Parent.lossyScale;
                return new Vector3(p.x * m_LocalScale.x, p.y * m_LocalScale.y, p.z * m_LocalScale.z);
            }
        }

        /// <summary>
        /// Only z turns add up through the parents; x and y stay local and do not move any
        /// position. Unity composes full 3D rotations, and its lossyScale also takes rotation into
        /// account, which the plain product in this stub does not.
        /// </summary>
        internal float WorldAngle() { return m_LocalEuler.z + (m_Parent != null ? m_Parent.WorldAngle() : 0f); }

        public Vector3 position
        {
            get
            {
                if (m_Parent == null) return m_LocalPosition;
                Vector3 s = m_Parent.lossyScale;
                Vector3 scaled = new Vector3(m_LocalPosition.x * s.x, m_LocalPosition.y * s.y, m_LocalPosition.z * s.z);
                return m_Parent.position + Quaternion.Euler(0, 0, m_Parent.WorldAngle()) * scaled;
            }
            set
            {
                if (m_Parent == null) { m_LocalPosition = value; return; }
                Vector3 s = m_Parent.lossyScale;
                Vector3 d = Quaternion.Euler(0, 0, -m_Parent.WorldAngle()) * (value - m_Parent.position);
                m_LocalPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
            }
        }

        public Vector3 eulerAngles
        {
            get { return new Vector3(m_LocalEuler.x, m_LocalEuler.y, Mathf.Repeat(WorldAngle(), 360f)); }
            set
            {
                m_LocalEuler = new Vector3(value.x, value.y, value.z - (m_Parent != null ? m_Parent.WorldAngle() : 0f));
            }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(m_LocalEuler.x, m_LocalEuler.y, WorldAngle()); }
            set { eulerAngles = value.eulerAngles; }
        }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : Quaternion.Euler(0, 0, WorldAngle()) * translation;
        }

        public void Rotate(Vector3 eulerAngles) { m_LocalEuler += eulerAngles; }
        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }

        /// <summary>Finds a child by name, or by a path such as "a/b/c"; inactive children count.</summary>
        public Transform Find(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.m_Children)
                    if (!child.m_Destroyed && child.m_GameObject.m_Name == part) { next = child; break; }
                if (next == null) return null;
                current = next;
            }
            return current;
        }

        public Transform FindChild(string name) { return Find(name); }

        public IEnumerator GetEnumerator() { return new List<Transform>(m_Children).GetEnumerator(); }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
    }
}
