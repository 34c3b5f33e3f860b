// Stand-in for what the Unity player does internally (scenes, Awake/Start/Update/OnGUI, end-of-frame destroy and
// level loads), driven here by the example and the tests.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> objs = new();
        internal static List<Object> toDestroy = new();
        internal static List<Component> deferred;
        internal static string pending;
        static readonly Dictionary<string, Action> scenes = new();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new();

        public static float DeltaTime = 0.05f;
        public static List<(string kind, Rect rect, string text)> Drawn = new();
        public static IEnumerable<GameObject> SceneObjects => objs.ToArray();

        public static void AddScene(string name, Action build) { scenes[name] = build; }

        public static void LoadScene(string name)
        {
            foreach (var g in objs.ToArray()) if (!Kept(g)) Kill(g);
            Application.loadedLevelName = name;
            var outer = deferred;
            deferred = new();
            scenes[name]();
            var list = deferred;
            deferred = outer;
            foreach (var c in list) if (c.go.inScene && !c.destroyed) Awaken(c);
        }

        public static GameObject NewPrefab(string name) => new GameObject(name, false);

        public static void SetMouse(Vector3 screenPosition, bool buttonDown, bool buttonUp)
        {
            Input.mousePosition = screenPosition;
            Input.down = buttonDown; Input.up = buttonUp;
        }

        public static void Frame()
        {
            Time.frameCount++; Time.deltaTime = DeltaTime;
            foreach (var g in objs.ToArray())
                if (Live(g)) foreach (var c in g.comps.ToArray())
                        if (!c.started && !c.destroyed && !c.dying) { c.started = true; Call(c, "Start"); }
            Each("Update");
            Drawn.Clear();
            GUI.color = Color.white;
            // OnGUI runs once per frame here; Unity calls it once per GUI event, usually several
            // times a frame.
            Each("OnGUI");
            var list = toDestroy.ToArray();
            toDestroy.Clear();
            foreach (var o in list)
            {
                if (o is GameObject g) Kill(g);
                else if (o is Component c && !c.destroyed) { c.destroyed = true; c.go.comps.Remove(c); }
                else o.destroyed = true;
            }
            if (pending != null) { var n = pending; pending = null; LoadScene(n); }
            Input.down = Input.up = false;
        }

        public static void Reset()
        {
            foreach (var g in objs.ToArray()) Kill(g);
            objs.Clear(); toDestroy.Clear(); Drawn.Clear();
            pending = null; deferred = null;
            PlayerPrefs.DeleteAll();
            SetMouse(Vector3.zero, false, false);
            Random.seed = 0;
        }

        static void Each(string msg)
        {
            foreach (var g in objs.ToArray())
                if (Live(g)) foreach (var c in g.comps.ToArray())
                        if (c.started && !c.destroyed && !c.dying) Call(c, msg);
        }

        static bool Live(GameObject g)
        {
            if (!g.active || g.destroyed) return false;
            for (var t = g.transform; !(t is null); t = t.par) if (t.go.dying) return false;
            return true;
        }

        static bool Kept(GameObject g)
        {
            for (var t = g.transform; !(t is null); t = t.par) if (t.go.ddol) return true;
            return false;
        }

        /// <summary>
        /// Objects are marked destroyed without an OnDestroy call, which Unity sends to each
        /// destroyed script.
        /// </summary>
        static void Kill(GameObject g)
        {
            g.destroyed = true;
            foreach (var c in g.comps) c.destroyed = true;
            objs.Remove(g);
            g.transform.par?.kids.Remove(g.transform);
            foreach (var k in g.transform.kids.ToArray()) Kill(k.gameObject);
        }

        internal static void Unscene(GameObject g)
        {
            g.inScene = false;
            objs.Remove(g);
            foreach (var k in g.transform.kids) Unscene(k.gameObject);
        }

        /// <summary>
        /// Awake runs even on an inactive object here; Unity delays it until the object first
        /// becomes active.
        /// </summary>
        internal static void Awaken(Component c)
        {
            if (deferred != null) deferred.Add(c);
            else Call(c, "Awake");
        }

        internal static MethodInfo Method(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out var m)) return m;
            for (var x = t; x != null && m == null; x = x.BaseType)
                m = x.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(t, name)] = m;
        }

        static void Call(Component c, string name)
        {
            var m = Method(c.GetType(), name);
            if (m != null) Invoke(c, m);
        }

        internal static void Invoke(object target, MethodInfo m)
        {
            try { m.Invoke(target, null); }
            catch (TargetInvocationException e) { Console.WriteLine(e.InnerException ?? e); }
            catch (Exception e) { Console.WriteLine(e); }
        }
    }
}
