// Stand-in for the engine's physics: box colliders overlapping in x/y give OnTriggerEnter,
// OnTriggerStay and OnTriggerExit to both sides; rigidbodies move by their velocity and gravity.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;

        internal virtual bool Bounds(out Vector3 min, out Vector3 max) { min = max = transform.position; return false; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override bool Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.lossyScale;
            Vector3 c = transform.position + new Vector3(center.x * s.x, center.y * s.y, center.z * s.z);
            Vector3 half = new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)) / 2f;
            min = c - half;
            max = c + half;
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<long> s_Touching = new HashSet<long>();
        static readonly Dictionary<long, Collider[]> s_Pairs = new Dictionary<long, Collider[]>();
        static readonly HashSet<int> s_IgnoredLayers = new HashSet<int>();

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            s_IgnoredLayers.Add(layer1 * 32 + layer2);
            s_IgnoredLayers.Add(layer2 * 32 + layer1);
        }

        internal static void Reset()
        {
            gravity = new Vector3(0, -9.81f, 0);
            s_Touching.Clear(); s_Pairs.Clear(); s_IgnoredLayers.Clear();
        }

        internal static void Step(float dt)
        {
            foreach (Component c in Engine.FindComponents(typeof(Rigidbody)))
            {
                Rigidbody body = (Rigidbody)c;
                // Gravity acts on every body here, with no mass, drag, useGravity or isKinematic
                // as in Unity.
                body.velocity += gravity * dt;
                body.transform.position += body.velocity * dt;
            }

            List<Collider> colliders = new List<Collider>();
            List<Vector3> mins = new List<Vector3>(), maxs = new List<Vector3>();
            foreach (Component c in Engine.FindComponents(typeof(Collider)))
            {
                Collider col = (Collider)c;
                Vector3 min, max;
                if (!col.enabled || !col.Bounds(out min, out max)) continue;
                colliders.Add(col); mins.Add(min); maxs.Add(max);
            }

            HashSet<long> now = new HashSet<long>();
            List<Collider[]> entered = new List<Collider[]>(), stayed = new List<Collider[]>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    // Overlap is tested in x and y only, so z is ignored, and every overlapping
                    // pair gets trigger messages; Unity tests in 3D and needs a trigger and a
                    // rigidbody.
                    if (mins[i].x >= maxs[j].x || mins[j].x >= maxs[i].x || mins[i].y >= maxs[j].y || mins[j].y >= maxs[i].y) continue;
                    if (s_IgnoredLayers.Contains(colliders[i].gameObject.layer * 32 + colliders[j].gameObject.layer)) continue;
                    long key = Key(colliders[i], colliders[j]);
                    now.Add(key);
                    Collider[] pair = { colliders[i], colliders[j] };
                    s_Pairs[key] = pair;
                    (s_Touching.Contains(key) ? stayed : entered).Add(pair);
                }
            List<Collider[]> exited = new List<Collider[]>();
            foreach (long key in s_Touching)
                if (!now.Contains(key)) { exited.Add(s_Pairs[key]); s_Pairs.Remove(key); }
            s_Touching.Clear();
            s_Touching.UnionWith(now);

            Send(entered, "OnTriggerEnter");
            Send(stayed, "OnTriggerStay");
            Send(exited, "OnTriggerExit");
        }

        static long Key(Collider a, Collider b)
        {
            long ha = a.m_InstanceId, hb = b.m_InstanceId;
            return ha < hb ? (ha << 32) | hb : (hb << 32) | ha;
        }

        static void Send(List<Collider[]> pairs, string message)
        {
            foreach (Collider[] pair in pairs)
            {
                if (pair[0] && pair[1]) Engine.SendMessage(pair[0].gameObject, message, pair[1]);
                if (pair[0] && pair[1]) Engine.SendMessage(pair[1].gameObject, message, pair[0]);
            }
        }
    }
}
