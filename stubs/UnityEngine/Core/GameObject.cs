// Stand-in for Unity's scripting API: GameObject, with components, activation, tags, layers,
// the Find queries, messages and the hierarchy copy behind Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        bool m_activeSelf = true;
        internal string m_scene;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            tag = "Untagged";
            m_scene = PlayerLoop.SceneForNewObjects;
            PlayerLoop.Register(this);
            var t = new Transform();
            t.m_gameObject = this;
            m_components.Add(t);
            foreach (var type in components) AddComponent(type);
        }

        public Transform transform { get { return (Transform)m_components[0]; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is kept as the tag here; Unity throws a UnityException when the tag is not
        /// defined in the project's Tag Manager.
        /// </summary>
        public string tag { get; set; }
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed || !m_activeSelf) return false;
                var parent = transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public SceneManagement.Scene scene { get { return new SceneManagement.Scene(transform.root.gameObject.m_scene); } }

        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            bool now = activeInHierarchy;
            if (was && !now) PlayerLoop.Deactivated(this);
            else if (!was && now) PlayerLoop.Activated(this);
        }

        internal void MarkDontDestroy()
        {
            m_scene = PlayerLoop.DontDestroyScene;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform)) return ToRectTransform();
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && GetComponent(t) == null && !t.IsAbstract) AddComponent(t);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            PlayerLoop.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (var c in m_components) if (!c.m_destroyed && c.GetType().Name == type) return c;
            return null;
        }

        public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }

        public Component[] GetComponents(Type type)
        {
            return m_components.Where(c => !c.m_destroyed && type.IsInstanceOfType(c)).ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type, false).FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var found = new List<Component>();
            Collect(this, type, includeInactive, found);
            return found.ToArray();
        }

        static void Collect(GameObject go, Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            found.AddRange(go.GetComponents(type));
            foreach (Transform child in go.transform) Collect(child.gameObject, type, includeInactive, found);
        }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

        public Component GetComponentInParent(Type type)
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent(type);
                if (c != null && t.gameObject.activeInHierarchy) return c;
            }
            return null;
        }

        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var found = new List<T>();
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) found.AddRange(t.gameObject.GetComponents<T>());
            return found.ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var c in m_components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb != null && !mb.m_destroyed) received |= PlayerLoop.Send(mb, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError(string.Format("SendMessage {0} has no receiver!", methodName));
        }

        /// <summary>
        /// options is ignored and no receiver is ever required, so a message nobody handles passes
        /// silently here; Unity logs an error when options is RequireReceiver and no object in the
        /// hierarchy has the method.
        /// </summary>
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
            foreach (Transform child in transform) child.gameObject.BroadcastMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // Likewise options is ignored here, while Unity logs an error for RequireReceiver when
            // no object up the parent chain has the method.
            for (var t = transform; t != null; t = t.parent) t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var root in PlayerLoop.AllGameObjects().Where(g => g.transform.parent == null && g.activeInHierarchy && g.name == parts[0]))
                {
                    var t = root.transform.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return PlayerLoop.AllGameObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

        /// <summary>
        /// A tag that is not defined gives an empty array here, and so null from
        /// FindGameObjectWithTag, unlike Unity, which throws a UnityException.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return PlayerLoop.AllGameObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }

        internal override void DestroyNow()
        {
            if (m_destroyed) return;
            foreach (Transform child in transform.Cast<Transform>().ToArray()) child.gameObject.DestroyNow();
            if (activeInHierarchy) PlayerLoop.Deactivated(this);
            foreach (var c in m_components.Skip(1).ToArray()) c.DestroyNow();
            transform.m_destroyed = true;
            if (transform.m_parent != null) transform.m_parent.m_children.Remove(transform);
            base.DestroyNow();
            PlayerLoop.Unregister(this);
        }

        /// <summary>
        /// Copies this hierarchy: objects, components and their serialized fields. References to
        /// objects inside the hierarchy point to their copies.
        /// </summary>
        internal GameObject Clone(Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            using (PlayerLoop.DeferAwake())
            {
                copy = CopyTree(this, parent, map);
                copy.name = name + "(Clone)";
                foreach (var pair in map)
                    if (pair.Key is Component && !(pair.Key is Transform))
                        CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
            }
            return copy;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name);
            go.m_activeSelf = source.m_activeSelf;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            var st = source.transform;
            if (st is RectTransform) go.ToRectTransform();
            map[source.transform] = go.transform;
            go.transform.SetParent(parent, false);
            go.transform.CopyLocal(st);
            foreach (var c in source.m_components.Skip(1))
            {
                if (c.m_destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.m_gameObject = go;
                go.m_components.Add(cc);
                map[c] = cc;
                PlayerLoop.ComponentAdded(cc);
            }
            foreach (Transform child in st) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || f.Name == "m_gameObject") continue;
                    // The engine's own components keep all but their runtime state; a script keeps
                    // its public and [SerializeField] fields, as Unity serializes them.
                    if (t.Assembly != typeof(Object).Assembly && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            var obj = value as Object;
            if (obj != null)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            var type = value.GetType();
            if (type.IsArray)
            {
                var array = (Array)value;
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) list.Add(CopyValue(item, map, depth + 1));
                return list;
            }
            if (depth < 8 && type.IsClass && type != typeof(string) && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type))
            {
                var copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, type, map);
                return copy;
            }
            // Any other class value but a string is handed over as the same reference, so source
            // and copy share it. That covers a Dictionary, a delegate, a class without
            // [Serializable], or one nested past the depth limit. Unity does not serialize these,
            // so there the clone's field keeps what its own construction set.
            return value;
        }
    
        /// <summary>
        /// Puts a RectTransform in place of the plain Transform, keeping its place in the
        /// hierarchy, as Unity does when a UI component is added.
        /// </summary>
        RectTransform ToRectTransform()
        {
            var old = transform;
            var rt = old as RectTransform;
            if (rt != null) return rt;
            rt = new RectTransform();
            rt.m_gameObject = this;
            rt.CopyLocal(old);
            rt.m_parent = old.m_parent;
            if (old.m_parent != null) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = rt;
            foreach (var c in old.m_children) { c.m_parent = rt; rt.m_children.Add(c); }
            m_components[0] = rt;
            old.m_destroyed = true;
            return rt;
        }
    }
}
