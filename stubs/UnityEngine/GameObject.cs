// Stand-in for UnityEngine's GameObject (Unity is not available here): components, name, tag, layer,
// active state (self and in hierarchy) and the lookups Find, FindWithTag and GetComponent*.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool activeSelfField = true, isAsset, keepOnLoad;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            Engine.Attach(this, new Transform());
        }

        public Transform transform { get; internal set; }
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool CompareTag(string tag) => this.tag == tag;

        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => !destroyed && activeSelfField && (transform.parentT == null || transform.parentT.owner.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (activeSelfField == value || destroyed) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            Engine.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            if (type == typeof(RectTransform)) return transform as RectTransform ?? ReplaceTransform();
            foreach (RequireComponentAttribute r in type.GetCustomAttributes(typeof(RequireComponentAttribute), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(type, true);
            Engine.Attach(this, c);
            Engine.Added(c);
            return c;
        }

        // Unity swaps the Transform for a RectTransform when a UI component comes in.
        RectTransform ReplaceTransform()
        {
            Transform old = transform;
            var rt = new RectTransform { lp = old.lp, lr = old.lr, ls = old.ls, parentT = old.parentT, owner = this };
            rt.children.AddRange(old.children);
            foreach (Transform c in rt.children) c.parentT = rt;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
            comps[comps.IndexOf(old)] = rt;
            int i = Engine.components.IndexOf(old);
            if (i >= 0) Engine.components[i] = rt;
            transform = rt;
            old.destroyed = true;
            return rt;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in comps) if (c is T t) return t;
            return default;
        }
        internal T[] GetComponents<T>() => comps.OfType<T>().ToArray();
        public Component GetComponent(Type type)
        {
            foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform.children)
            {
                found = child.owner.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.comps) if (c is T t) list.Add(t);
            foreach (Transform child in go.transform.children) Collect(child.owner, list, includeInactive);
        }

        // Active objects only; "a/b" walks a path from an object named "a" ("/a/b": from a root).
        public static GameObject Find(string name)
        {
            bool rootOnly = name.StartsWith("/");
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.name != first || !go.activeInHierarchy || (rootOnly && go.transform.parentT != null)) continue;
                if (slash < 0) return go;
                Transform t = go.transform.Find(path.Substring(slash + 1));
                if (t != null && t.owner.activeInHierarchy) return t.owner;
            }
            return null;
        }
        /// <summary>
        /// Any tag string is accepted, and a tag that no active object carries gives null, whereas
        /// Unity throws a UnityException when the tag is not defined in the project.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in Engine.objects)
                if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }
    }
}
