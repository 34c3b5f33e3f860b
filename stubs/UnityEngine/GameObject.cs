// Stand-in for Unity's GameObject, Component, Transform and MonoBehaviour (scene graph and component lookup).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal List<Component> comps = new();
        internal bool inScene, ddol;
        public bool active { get; set; } = true;
        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool scene)
        {
            this.name = name;
            transform = Attach(new Transform());
            if (inScene = scene) Host.objs.Add(this);
        }

        internal T Attach<T>(T c) where T : Component { c.go = this; comps.Add(c); return c; }

        public T AddComponent<T>() where T : Component
        {
            var c = Attach((T)Activator.CreateInstance(typeof(T), true));
            if (inScene) Host.Awaken(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps) if (c is T t) return t;
            return default(T);
        }
        public T[] GetComponents<T>()
        {
            var r = new List<T>();
            foreach (var c in comps) if (c is T t) r.Add(t);
            return r.ToArray();
        }
        public T GetComponentInChildren<T>()
        {
            var a = GetComponentsInChildren<T>();
            return a.Length > 0 ? a[0] : default(T);
        }
        /// <summary>
        /// Includes components on inactive children, unlike Unity, which skips inactive objects
        /// unless asked to include them.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            var r = new List<T>();
            Collect(this, r);
            return r.ToArray();
        }
        static void Collect<T>(GameObject g, List<T> r)
        {
            foreach (var c in g.comps) if (c is T t) r.Add(t);
            foreach (var k in g.transform.kids) Collect(k.gameObject, r);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options)
        {
            bool got = false;
            foreach (var c in comps.ToArray())
            {
                var m = Host.Method(c.GetType(), methodName);
                if (m != null) { got = true; Host.Invoke(c, m); }
            }
            // A missing receiver is reported through Debug.Log with an Error prefix; Unity logs it
            // as an error.
            if (!got && options == SendMessageOptions.RequireReceiver)
                Debug.Log("Error: SendMessage " + methodName + " has no receiver!");
        }

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (var k in transform.kids) k.gameObject.SetActiveRecursively(state);
        }

        public static GameObject Find(string name)
        {
            foreach (var g in Host.objs) if (g.active && !g.destroyed && g.name == name) return g;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool started;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
    }

    public class MonoBehaviour : Component { }

    public class Transform : Component
    {
        internal Transform par;
        internal List<Transform> kids = new();
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        /// <summary>
        /// World position is only the sum of local positions up the parents; Unity also applies
        /// each parent's rotation and scale.
        /// </summary>
        public Vector3 position
        {
            get => par is null ? localPosition : par.position + localPosition;
            set { localPosition = par is null ? value : value - par.position; }
        }
        public Transform parent
        {
            get => par;
            set
            {
                var w = position;
                par?.kids.Remove(this);
                par = value;
                if (!(value is null))
                {
                    value.kids.Add(this);
                    if (!value.go.inScene) Host.Unscene(go);
                }
                position = w;
            }
        }
        /// <summary>
        /// Matches direct children by name only; Unity's Transform.Find also takes slash-separated
        /// paths.
        /// </summary>
        public Transform Find(string name) => kids.Find(k => k.name == name);
    }
}
