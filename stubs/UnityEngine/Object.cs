// Stand-in for Unity's Object: null-when-destroyed semantics, Instantiate (hierarchy clone), Destroy, lookups.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed, dying;
        public virtual string name { get; set; }

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b)
        {
            bool la = Alive(a), lb = Alive(b);
            return la && lb ? ReferenceEquals(a, b) : la == lb;
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            obj.dying = true;
            Host.toDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.gameObject;
            if (!ReferenceEquals(g, null)) g.ddol = true;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var r = new List<Object>();
            foreach (var g in Host.objs)
                if (g.active && !g.destroyed)
                    foreach (var c in g.comps) if (!c.destroyed && type.IsInstanceOfType(c)) r.Add(c);
            return r.ToArray();
        }

        public static Object Instantiate(Object original)
        {
            var src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var root = Clone(src, null, map);
            root.name = src.name + "(Clone)";
            foreach (var kv in map)
            {
                if (!(kv.Key is Component oc) || oc is Transform) continue;
                // Only public fields are copied, and non-Object values by reference; Unity also
                // copies private [SerializeField] fields and gives the clone its own copies of
                // serialized lists and arrays.
                foreach (var f in oc.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    f.SetValue(kv.Value, Remap(f.GetValue(oc), map));
            }
            foreach (var c in root.GetComponentsInChildren<Component>()) if (!(c is Transform)) Host.Awaken(c);
            return map[original];
        }

        static GameObject Clone(GameObject s, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(s.name, true) { active = s.active, tag = s.tag };
            Transform st = s.transform, t = g.transform;
            t.localPosition = st.localPosition; t.localScale = st.localScale;
            if (parent != null) { t.par = parent; parent.kids.Add(t); }
            map[s] = g; map[st] = t;
            foreach (var c in s.comps)
                if (!(c is Transform)) map[c] = g.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (var k in st.kids) Clone(k.gameObject, t, map);
            return g;
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var r) ? r : v;
            if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                var n = (Array)a.Clone();
                for (int i = 0; i < n.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            return v;
        }
    }
}
