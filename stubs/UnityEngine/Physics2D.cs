// Stand-in for UnityEngine's 2D physics (Unity engine): Collider2D, BoxCollider2D, Rigidbody2D, Collision2D. No motion is
// simulated; each frame the boxes (world position, size x lossyScale, offset) are checked for overlap and
// OnTriggerEnter2D/Stay2D/Exit2D or OnCollisionEnter2D/Stay2D/Exit2D are sent when one side has a Rigidbody2D (the missing
// prefabs' bodies are not known: a placeholder's collider is taken to carry one). An object dragged onto another
// (Simulator.Drag) touches only that target while the pointer is over it: in Unity it lies away from the target
// until dragged onto it, where the placeholders, all at the origin, already overlap.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
    }

    public class BoxCollider2D : Collider2D
    {
        Vector2 m_Size = new Vector2(1f, 1f);
        bool m_SizeSet;
        /// <summary>On a placeholder (the prefab is missing) a size never set is the RectTransform's sizeDelta.</summary>
        public Vector2 size
        {
            get => !m_SizeSet && m_GameObject != null && m_GameObject.IsPlaceholder && transform is RectTransform rt ? rt.sizeDelta : m_Size;
            set { m_Size = value; m_SizeSet = true; }
        }
        /// <summary>
        /// The box stays axis-aligned and ignores rotation, whereas Unity's box turns with its
        /// transform.
        /// </summary>
        internal Rect WorldBox()
        {
            Vector3 s = transform.lossyScale;
            Vector3 c = transform.position;
            float w = Math.Abs(size.x * s.x), h = Math.Abs(size.y * s.y);
            float cx = c.x + offset.x * s.x, cy = c.y + offset.y * s.y;
            return new Rect(cx - w / 2f, cy - h / 2f, w, h);
        }
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        /// <summary>Kept as velocity only (mass 1); the stand-in moves nothing.</summary>
        public void AddForce(Vector2 force) { velocity += force * Time.deltaTime; }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider != null ? collider.gameObject : null;
    }

    public static partial class Simulator
    {
        static readonly Dictionary<(BoxCollider2D, BoxCollider2D), bool> s_Contacts = new Dictionary<(BoxCollider2D, BoxCollider2D), bool>();

        static void Physics2DStep()
        {
            var cols = new List<BoxCollider2D>();
            foreach (var go in AllSceneObjects(true))
                foreach (var c in go.m_Components)
                    if (c is BoxCollider2D b && b.m_Enabled && !b.m_Destroyed) cols.Add(b);
            var now = new Dictionary<(BoxCollider2D, BoxCollider2D), bool>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    BoxCollider2D a = cols[i], b = cols[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra == null && rb == null && !a.m_GameObject.IsPlaceholder && !b.m_GameObject.IsPlaceholder) continue;
                    if (ra != null && ra == rb) continue;
                    if (!Touch(a, b)) continue;
                    var key = (a, b);
                    bool trigger = a.isTrigger || b.isTrigger;
                    now[key] = trigger;
                    bool stay = s_Contacts.TryGetValue(key, out bool wasTrigger) && wasTrigger == trigger;
                    Contact(a, b, trigger, stay ? "Stay2D" : "Enter2D");
                }
            foreach (var kv in s_Contacts)
            {
                if (now.ContainsKey(kv.Key) && now[kv.Key] == kv.Value) continue;
                var (a, b) = kv.Key;
                if (a.m_Destroyed || b.m_Destroyed) continue;
                Contact(a, b, kv.Value, "Exit2D");
            }
            s_Contacts.Clear();
            foreach (var kv in now) s_Contacts[kv.Key] = kv.Value;
        }

        static bool Touch(BoxCollider2D a, BoxCollider2D b)
        {
            bool aHeld = Under(a, s_Held), bHeld = Under(b, s_Held);
            if (aHeld != bHeld) return Under(aHeld ? b : a, s_Over);
            Rect x = a.WorldBox(), y = b.WorldBox();
            return x.xMax > y.xMin && x.xMin < y.xMax && x.yMax > y.yMin && x.yMin < y.yMax;
        }
        static bool Under(Collider2D c, GameObject go) => go != null && c.transform.IsChildOf(go.transform);

        static void Contact(BoxCollider2D a, BoxCollider2D b, bool trigger, string suffix)
        {
            if (trigger)
            {
                SendContact(a, "OnTrigger" + suffix, b);
                SendContact(b, "OnTrigger" + suffix, a);
            }
            else
            {
                SendContact(a, "OnCollision" + suffix, new Collision2D { collider = b });
                SendContact(b, "OnCollision" + suffix, new Collision2D { collider = a });
            }
        }
        static void SendContact(Collider2D self, string message, object arg)
        {
            if (self.m_Destroyed || self.m_GameObject == null) return;
            foreach (var c in self.m_GameObject.m_Components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Destroyed && mb.m_Awoken)
                {
                    var m = LookupOneArg(mb.GetType(), message, arg) ?? Lookup(mb.GetType(), message);
                    if (m != null) Call(mb, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
                }
        }
    }
}
