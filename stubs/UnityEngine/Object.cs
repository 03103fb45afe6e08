// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour). It renders nothing; Engine.cs runs the scenes, messages and frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object obj) {
            return !ReferenceEquals(obj, null) && !obj.destroyed;
        }

        public override string ToString() {
            // Gives the bare name, unlike Unity, which adds the type in parentheses after it.
            return name;
        }

        public static void Destroy(Object obj) {
            Engine.DestroyLater(obj, 0);
        }

        public static void Destroy(Object obj, float seconds) {
            Engine.DestroyLater(obj, seconds);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            // Only a GameObject can be copied; any other Object fails the cast, unlike Unity,
            // which also instantiates components and assets.
            var copy = ((GameObject) original).Copy(null);
            copy.name += "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.WakeTree(copy);
            return copy;
        }
    }

    public class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;
        private bool activeSelfValue = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) {
            this.name = name;
            Attach(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform {
            get { return (Transform) components[0]; }
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }

        public bool activeSelf {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy {
            get {
                var parent = transform.parent;
                return activeSelfValue && !destroyed && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public bool active {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActive(bool value) {
            if(value == activeSelfValue)
                return;
            var before = new HashSet<GameObject>(Tree().Where(o => o.activeInHierarchy));
            activeSelfValue = value;
            foreach(var obj in Tree()) {
                var was = before.Contains(obj);
                if(!was && obj.activeInHierarchy)
                    Engine.WakeObject(obj);
                else if(was && !obj.activeInHierarchy)
                    Engine.Disabled(obj);
            }
        }

        public static GameObject Find(string name) {
            // Matches the whole name only, unlike Unity, which also reads a name containing '/' as
            // a path through the hierarchy.
            return Engine.Live().FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag) {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) {
            // A tag nobody uses gives an empty array here, unlike Unity, which throws for a tag
            // not defined in the project.
            return Engine.Live().Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }

        public T AddComponent<T>() where T : Component {
            return (T) AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type) {
            foreach(RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if(!components.Any(required.type.IsInstanceOfType))
                    AddComponent(required.type);
            var component = (Component) Activator.CreateInstance(type, true);
            Attach(component);
            if(!Engine.building && !prefab && activeInHierarchy)
                Engine.Wake(component);
            return component;
        }

        internal void Attach(Component component) {
            component.gameObject = this;
            components.Add(component);
        }

        public T GetComponent<T>() {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>() {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>() {
            return Tree().Where(o => o == this || o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }

        public void SendMessage(string methodName) {
            SendMessage(methodName, null);
        }

        public void SendMessage(string methodName, object value) {
            // A message with no receiver does nothing here, unlike Unity, whose default options
            // log an error.
            foreach(var behaviour in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(behaviour, methodName, value);
        }

        /// <summary>This object and all below it, depth first.</summary>
        internal IEnumerable<GameObject> Tree() {
            yield return this;
            foreach(var child in transform.children.ToList())
                foreach(var obj in child.gameObject.Tree())
                    yield return obj;
        }

        internal GameObject Copy(Transform parent) {
            var copy = new GameObject(name) { tag = tag, layer = layer, activeSelfValue = activeSelfValue };
            copy.transform.CopyLocal(transform, parent);
            foreach(var component in components.Skip(1)) {
                // The copy is shallow, so a field pointing into the copied tree still points at
                // the original, unlike Unity's Instantiate, which points such references at the
                // copy.
                var clone = component.Clone();
                copy.Attach(clone);
            }
            foreach(var child in transform.children)
                child.gameObject.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object {
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public override string name {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public Renderer renderer { get { return gameObject.renderer; } }
        public Collider collider { get { return gameObject.collider; } }
        public Camera camera { get { return gameObject.camera; } }
        public Animation animation { get { return gameObject.animation; } }

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }

        public void SendMessage(string methodName, object value) {
            gameObject.SendMessage(methodName, value);
        }

        internal virtual Component Clone() {
            var clone = (Component) MemberwiseClone();
            clone.awoken = false;
            clone.started = false;
            return clone;
        }
    }

    public class Behaviour : Component {
        private bool enabledValue = true;

        public bool enabled {
            get { return enabledValue; }
            set {
                if(value == enabledValue)
                    return;
                enabledValue = value;
                if(awoken && gameObject.activeInHierarchy)
                    Engine.Call(this, value ? "OnEnable" : "OnDisable", null);
            }
        }
    }

    public class MonoBehaviour : Behaviour {
        public Coroutine StartCoroutine(IEnumerator routine) {
            return Engine.StartCoroutine(this, routine);
        }

        /// <summary>Calls the method of that name; an IEnumerator result runs as a coroutine.</summary>
        public Coroutine StartCoroutine(string methodName) {
            return Engine.Call(this, methodName, null);
        }
    }

    public sealed class Coroutine {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal int yieldFrame;
        internal bool done;
    }

    public class WaitForSeconds {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute {
        internal readonly Type type;

        public RequireComponent(Type type) {
            this.type = type;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute {
    }
}
