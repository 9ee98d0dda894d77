// Stand-in for UnityEngine's Object, Component and Behaviour (Unity is not available here): names,
// destroyed objects testing false, Destroy at the end of the frame, DontDestroyOnLoad,
// FindObjectOfType(s) over active scene objects, and Instantiate cloning a hierarchy with its
// components' serialized fields, remapping references inside the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
#pragma warning disable SYSLIB0050 // Unity's serializer follows [Serializable]/[NonSerialized]

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        [NonSerialized] internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }
        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;
        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b) => (bool)a || (bool)b ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        /// <summary>
        /// A destroyed object is not Equal to null here, unlike Unity, whose Equals treats a
        /// destroyed object as equal to null just as == does.
        /// </summary>
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => $"{name} ({GetType().FullName})";

        public static void Destroy(Object obj) => Engine.DestroyLater(obj, -1);
        public static void Destroy(Object obj, float t) => Engine.DestroyLater(obj, t);
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Component c in Engine.components)
                if (type.IsInstanceOfType(c) && !c.destroyed && c.gameObject.activeInHierarchy) return c;
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (Component c in Engine.components)
                if (c is T t && !c.destroyed && c.gameObject.activeInHierarchy) list.Add(t);
            return list.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);

        static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            // Logs the error and returns null, unlike Unity, which throws an ArgumentException
            // with this message.
            if (!original) { Debug.LogError("The Object you want to instantiate is null."); return null; }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // Copied field by field with reference-type fields shared with the original,
                // unlike Unity, which copies a plain object's serialized data so that lists and
                // nested serializable classes become new ones.
                var copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            GameObject clone = null;
            Engine.Build(() =>
            {
                clone = CloneTree(source, null, map, pairs);
                clone.name = source.name + "(Clone)";
                clone.transform.position = position ?? source.transform.position;
                clone.transform.rotation = rotation ?? source.transform.rotation;
                foreach (var (from, to) in pairs) CopyFields(from, to, map);
            });
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.activeSelfField = src.activeSelfField;
            if (src.transform is RectTransform srt)
            {
                var rt = go.AddComponent<RectTransform>();
                rt.sizeDelta = srt.sizeDelta;
                rt.pivot = srt.pivot;
            }
            map[src] = go;
            map[src.transform] = go.transform;
            Transform t = go.transform, st = src.transform;
            t.lp = st.lp; t.lr = st.lr; t.ls = st.ls;
            if (parent != null) { t.parentT = parent; parent.children.Add(t); }
            foreach (Component c in src.comps.ToArray())
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                Engine.Attach(go, copy);
                Engine.Added(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in st.children.ToArray()) CloneTree(child.gameObject, t, map, pairs);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabledField = b.enabledField;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                CopyDeclaredFields(t, from, to, map, 0);
        }

        static bool IsStub(Type t) => t.Assembly == typeof(Object).Assembly;

        static void CopyDeclaredFields(Type t, object from, object to, Dictionary<object, object> map, int depth)
        {
            bool stub = IsStub(t);
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // In types outside this assembly only public, non-readonly fields are copied, so a
                // private field keeps what the new component's constructor set even if marked
                // [SerializeField], unlike Unity, which copies such fields.
                if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || (!stub && (!f.IsPublic || f.IsInitOnly))) continue;
                if (CopyValue(f.GetValue(from), f.FieldType, map, depth, out object v)) f.SetValue(to, v);
            }
        }

        // What Unity's serializer would carry over; false when the field is not serialized.
        static bool CopyValue(object v, Type type, Dictionary<object, object> map, int depth, out object result)
        {
            result = v;
            if (type == typeof(string)) { result = v ?? ""; return true; }
            // A delegate field gets the original's delegate, unlike Unity, whose serializer does
            // not carry delegates over to a clone.
            if (type.IsValueType || typeof(Delegate).IsAssignableFrom(type)) return true;
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (v != null && map.TryGetValue(v, out object m)) result = m;
                return true;
            }
            if (type == typeof(object) && (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum)) return true;
            if (type == typeof(object) && v is Object) return CopyValue(v, typeof(Object), map, depth, out result);
            if (depth > 7 || type.IsInterface || type == typeof(object)) return false;
            // Unity's serializer never leaves these null: a clone gets empty ones.
            if (v == null && type.IsArray && type.GetArrayRank() == 1) v = Array.CreateInstance(type.GetElementType(), 0);
            else if (v == null && (IsList(type) || (Serializable(type) && !type.IsAbstract && type.IsClass)))
                v = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                    ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            if (v == null) return false;
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                Type et = type.GetElementType();
                var src = (Array)v;
                var arr = Array.CreateInstance(et, src.Length);
                for (int i = 0; i < src.Length; i++)
                {
                    if (!CopyValue(src.GetValue(i), et, map, depth + 1, out object e)) return false;
                    arr.SetValue(e, i);
                }
                result = arr;
                return true;
            }
            if (IsList(type))
            {
                Type et = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)v)
                {
                    if (!CopyValue(item, et, map, depth + 1, out object e)) return false;
                    list.Add(e);
                }
                result = list;
                return true;
            }
            Type rt = v.GetType();
            if (!Serializable(rt) || rt.IsAbstract || typeof(Object).IsAssignableFrom(rt)) return false;
            object copy = rt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(rt, true) : RuntimeHelpers.GetUninitializedObject(rt);
            for (Type t = rt; t != null && t != typeof(object); t = t.BaseType) CopyDeclaredFields(t, v, copy, map, depth + 1);
            result = copy;
            return true;
        }

        static bool Serializable(Type t) => (t.Attributes & TypeAttributes.Serializable) != 0;
        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner?.transform;
        public override string name { get => owner?.name; set { if (owner != null) owner.name = value; } }
        public string tag { get => owner.tag; set => owner.tag = value; }
        public bool CompareTag(string tag) => owner.CompareTag(tag);
        public T GetComponent<T>() => owner.GetComponent<T>();
        public Component GetComponent(Type type) => owner.GetComponent(type);
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool enabledField = true;

        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (this is MonoBehaviour mb && mb.awakened && !destroyed && owner.activeInHierarchy)
                {
                    if (value) Engine.DoEnable(mb); else Engine.DoDisable(mb);
                }
            }
        }
    }
}
