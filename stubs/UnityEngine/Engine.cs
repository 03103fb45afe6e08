// Stand-in for the Unity engine: the part that the host (example/ or a test) drives in place of
// the engine's player loop: scenes, waking order, messages, coroutines, frames and destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static class Engine {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool building;
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        private static string pendingScene;
        private static int frame;

        /// <summary>Exceptions thrown by the game's scripts; each is printed and play goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string name, Action builder) {
            scenes[name] = builder;
        }

        internal static void RequestScene(string name) {
            pendingScene = name;
        }

        /// <summary>Destroys every object, builds the scene, then wakes it in creation order.</summary>
        public static void LoadScene(string name) {
            // No OnDisable or OnDestroy reaches the objects being dropped, unlike Unity, which
            // sends both when a scene unloads.
            foreach(var obj in objects)
                Erase(obj);
            objects.Clear();
            coroutines.Clear();
            destroys.Clear();
            building = true;
            try {
                scenes[name]();
            } finally {
                building = false;
            }
            foreach(var obj in objects.ToList())
                WakeObject(obj);
        }

        /// <summary>Keeps the object and all below it out of the scene until Instantiate copies it.</summary>
        public static void Prefab(GameObject obj) {
            foreach(var o in obj.Tree())
                o.prefab = true;
        }

        /// <summary>For the host: the first object of that name in the scene, active or not.</summary>
        public static GameObject FindAny(string name) {
            return Live().FirstOrDefault(o => o.name == name);
        }

        internal static IEnumerable<GameObject> Live() {
            return objects.Where(o => !o.prefab && !o.destroyed);
        }

        /// <summary>
        /// FixedUpdate and LateUpdate are never sent, unlike Unity's player loop.
        /// </summary>
        public static void RunFrame(float deltaTime) {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach(var behaviour in Behaviours())
                if(!behaviour.started && Runs(behaviour)) {
                    behaviour.started = true;
                    Call(behaviour, "Start", null);
                }
            foreach(var behaviour in Behaviours())
                if(behaviour.started && Runs(behaviour))
                    Call(behaviour, "Update", null);
            foreach(var coroutine in coroutines.ToList())
                if(!coroutine.done && frame > coroutine.yieldFrame && Time.time >= coroutine.resumeAt)
                    Step(coroutine);
            coroutines.RemoveAll(c => c.done);
            foreach(var behaviour in Behaviours())
                if(behaviour.started && Runs(behaviour))
                    Call(behaviour, "OnGUI", null);
            foreach(var pending in destroys.Where(d => d.Value <= Time.time).ToList()) {
                destroys.Remove(pending);
                DestroyNow(pending.Key);
            }
            Input.EndFrame();
            if(pendingScene != null) {
                var name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        private static List<MonoBehaviour> Behaviours() {
            return Live().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        private static bool Runs(MonoBehaviour behaviour) {
            return behaviour && behaviour.awoken && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        internal static void WakeTree(GameObject root) {
            foreach(var obj in root.Tree().ToList())
                WakeObject(obj);
        }

        internal static void WakeObject(GameObject obj) {
            if(building || obj.prefab || !obj.activeInHierarchy)
                return;
            foreach(var component in obj.components.ToList())
                Wake(component);
        }

        internal static void Wake(Component component) {
            if(!component.awoken) {
                component.awoken = true;
                Call(component, "Awake", null);
            }
            var behaviour = component as Behaviour;
            if(behaviour != null && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                Call(component, "OnEnable", null);
        }

        internal static void Disabled(GameObject obj) {
            foreach(var behaviour in obj.components.OfType<Behaviour>())
                if(behaviour.awoken && behaviour.enabled)
                    Call(behaviour, "OnDisable", null);
            foreach(var coroutine in coroutines)
                if(coroutine.owner.gameObject == obj)
                    coroutine.done = true;
        }

        private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> methods =
            new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

        private static MethodInfo[] Methods(Type type, string name) {
            var key = new KeyValuePair<Type, string>(type, name);
            MethodInfo[] found;
            if(!methods.TryGetValue(key, out found)) {
                found = new MethodInfo[0];
                for(var t = type; t != null && t != typeof(Component) && found.Length == 0; t = t.BaseType)
                    found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
                methods[key] = found;
            }
            return found;
        }

        /// <summary>
        /// Sends a message: the method of that name is called with the value when it takes one
        /// parameter, without it otherwise; an IEnumerator result runs as a coroutine.
        /// </summary>
        internal static Coroutine Call(Component target, string name, object value) {
            var candidates = Methods(target.GetType(), name);
            if(candidates.Length == 0)
                return null;
            var method = candidates.FirstOrDefault(m => m.GetParameters().Length == (value == null ? 0 : 1)) ?? candidates[0];
            object result;
            try {
                result = method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
            } catch(TargetInvocationException e) {
                Report(e.InnerException);
                return null;
            }
            var routine = result as IEnumerator;
            return routine == null ? null : StartCoroutine((MonoBehaviour) target, routine);
        }

        private static void Report(Exception e) {
            Errors.Add(e);
            Console.WriteLine("Exception: " + e);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        private static void Step(Coroutine coroutine) {
            if(!coroutine.owner || !coroutine.owner.gameObject.activeInHierarchy) {
                coroutine.done = true;
                return;
            }
            try {
                if(!coroutine.routine.MoveNext()) {
                    coroutine.done = true;
                    return;
                }
            } catch(Exception e) {
                coroutine.done = true;
                Report(e);
                return;
            }
            var current = coroutine.routine.Current;
            // Only WaitForSeconds delays; any other yielded value, a Coroutine included, resumes
            // on the next frame, unlike Unity, which waits for a yielded Coroutine to finish.
            var wait = current as WaitForSeconds;
            coroutine.yieldFrame = frame;
            coroutine.resumeAt = wait == null ? 0 : Time.time + wait.seconds;
        }

        internal static void DestroyLater(Object obj, float seconds) {
            destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + seconds));
        }

        private static void DestroyNow(Object obj) {
            var gameObject = obj as GameObject;
            if(gameObject != null) {
                if(gameObject.destroyed)
                    return;
                // OnDestroy is never sent, unlike Unity, which sends it after OnDisable to the
                // scripts of the destroyed objects.
                if(gameObject.activeInHierarchy)
                    Disabled(gameObject);
                foreach(var o in gameObject.Tree().ToList())
                    Erase(o);
                gameObject.transform.parent = null;
                objects.RemoveAll(o => o.destroyed);
            } else {
                var component = obj as Component;
                if(component != null) {
                    // The component gets neither OnDisable nor OnDestroy here, unlike Unity, which
                    // sends both when an enabled script is destroyed.
                    component.gameObject.components.Remove(component);
                    component.destroyed = true;
                }
            }
        }

        private static void Erase(GameObject obj) {
            obj.destroyed = true;
            foreach(var component in obj.components)
                component.destroyed = true;
        }
    }
}
