// Host API of the engine stand-in: this class is the stand-in's own, not Unity's. It does what the
// Unity player would: it steps frames (Start, FixedUpdate, Update, coroutines, LateUpdate, then the
// end-of-frame destroys and scene loads), calls scripts' methods by name, runs the scene builders
// registered under a scene's name, makes prefabs, clones them, and passes on what a device reports
// (a key press, the app being paused). Reset clears everything between tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>
        /// Every frame advances the clocks by exactly this many seconds, whatever the real time,
        /// unlike the Unity player, whose frame time follows the real clock; at a time scale of
        /// 0.5, Time.time grows by 0.01 a frame while Time.unscaledDeltaTime stays 0.02.
        /// </summary>
        public const float FrameTime = 0.02f;

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<KeyValuePair<string, bool>> loadQueue = new List<KeyValuePair<string, bool>>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static float fixedTime;

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>
        /// A prefab is an object outside the scene: it gets no calls until Instantiate clones it.
        /// </summary>
        public static GameObject CreatePrefab(string name)
        {
            var go = new GameObject(name);
            go.inScene = false;
            return go;
        }

        /// <summary>
        /// The key reads as down through Input.GetKeyDown during the next frame.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        public static void ApplicationPause(bool paused)
        {
            foreach (var go in Objects())
            {
                Send(go, "OnApplicationPause", paused);
            }
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        /// <summary>
        /// Steps frames until the condition holds; false when it still fails after maxFrames.
        /// </summary>
        public static bool StepUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames && !condition(); i++)
            {
                Frame();
            }
            return condition();
        }

        public static void Reset()
        {
            foreach (var go in Objects())
            {
                if (go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            objects.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            loadQueue.Clear();
            scenes.Clear();
            pressed.Clear();
            Input.down.Clear();
            PlayerPrefs.DeleteAll();
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            fixedTime = 0f;
            Random.seed = 0;
            Application.internetReachability = NetworkReachability.NotReachable;
            SystemInfo.supportsAccelerometer = false;
            Screen.width = 1280;
            Screen.height = 720;
        }

        static void Frame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.down.Clear();
            Input.down.UnionWith(pressed);
            pressed.Clear();

            foreach (var b in Behaviours())
            {
                // Start is called here at the next frame for every script on an active object,
                // even a disabled one, unlike Unity, which holds Start back until the script is
                // first enabled.
                if (!b.started)
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
            }
            fixedTime += Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime)
            {
                fixedTime -= Time.fixedDeltaTime;
                CallAll("FixedUpdate");
            }
            CallAll("Update");
            RunCoroutines();
            CallAll("LateUpdate");

            var destroying = new List<Object>(destroyQueue);
            destroyQueue.Clear();
            foreach (var o in destroying)
            {
                DestroyNow(o);
            }
            var loading = new List<KeyValuePair<string, bool>>(loadQueue);
            loadQueue.Clear();
            foreach (var load in loading)
            {
                Load(load.Key, load.Value);
            }
        }

        static void Load(string name, bool additive)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded");
                return;
            }
            if (!additive)
            {
                foreach (var go in Objects())
                {
                    if (go.inScene && go.transform.parent == null)
                    {
                        DestroyNow(go);
                    }
                }
            }
            build();
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static GameObject[] Objects()
        {
            return objects.ToArray();
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in Objects())
            {
                if (go.activeInHierarchy)
                {
                    list.AddRange(go.GetComponents<MonoBehaviour>());
                }
            }
            return list;
        }

        static void CallAll(string method)
        {
            foreach (var b in Behaviours())
            {
                if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    Call(b, method, null);
                }
            }
        }

        /// <summary>
        /// Calls a script's method by name, private ones and those of its base classes included;
        /// false when it has none.
        /// </summary>
        internal static bool Call(Component target, string name, object arg)
        {
            MethodInfo method = Find(target.GetType(), name);
            if (method == null)
            {
                return false;
            }
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                // An exception from a script method comes out of Step with its own stack trace and
                // ends that frame, unlike Unity, which logs it and goes on calling the other
                // scripts.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return true;
        }

        static MethodInfo Find(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract)
                    {
                        found = m;
                        break;
                    }
                }
            }
            methods[key] = found;
            return found;
        }

        internal static bool Send(GameObject go, string name, object value)
        {
            bool received = false;
            if (go.activeInHierarchy)
            {
                foreach (var b in go.GetComponents<MonoBehaviour>())
                {
                    received |= Call(b, name, value);
                }
            }
            return received;
        }

        internal static void Wake(Component component)
        {
            var b = component as MonoBehaviour;
            if (b != null && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake", null);
                if (b.enabled && !b.destroyed)
                {
                    Call(b, "OnEnable", null);
                }
            }
        }

        /// <summary>
        /// Wakes or re-enables the scripts of an object that became active, and of its active
        /// children; disables them when it became inactive.
        /// </summary>
        internal static void ActivationChanged(GameObject go, bool active)
        {
            foreach (var b in go.GetComponents<MonoBehaviour>())
            {
                if (active && !b.awoken)
                {
                    Wake(b);
                }
                else if (b.awoken && b.enabled)
                {
                    Call(b, active ? "OnEnable" : "OnDisable", null);
                }
            }
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.activeSelf)
                {
                    ActivationChanged(child.gameObject, active);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = owner };
            Advance(c);
            if (!c.done)
            {
                coroutines.Add(c);
            }
            return c;
        }

        static void Advance(Coroutine c)
        {
            c.lastFrame = Time.frameCount;
            if (!c.routine.MoveNext())
            {
                c.done = true;
                return;
            }
            c.waitingOn = c.routine.Current;
            var wait = c.waitingOn as WaitForSeconds;
            if (wait != null)
            {
                c.resumeTime = Time.time + wait.seconds;
            }
        }

        /// <summary>
        /// A coroutine stops when its script is destroyed or its object inactive, as in Unity.
        /// </summary>
        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || c.lastFrame == Time.frameCount)
                {
                    continue;
                }
                if (!c.owner || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    continue;
                }
                // Only a WaitForSeconds or an unfinished nested Coroutine holds a coroutine back;
                // any other yielded value resumes it at the next frame after Update, as a yielded
                // null does in Unity, so Unity's other yield instructions get no timing of their
                // own here.
                if ((c.waitingOn is WaitForSeconds && Time.time < c.resumeTime) || (c.waitingOn is Coroutine && !((Coroutine)c.waitingOn).done))
                {
                    continue;
                }
                Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Destroy(Object obj)
        {
            if (obj && !destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            var go = obj as GameObject;
            if (go == null)
            {
                var component = (Component)obj;
                Unload(component, component.gameObject.activeInHierarchy);
                component.gameObject.components.Remove(component);
                return;
            }
            bool active = go.activeInHierarchy;
            foreach (var component in go.components.ToArray())
            {
                Unload(component, active);
            }
            foreach (Transform child in go.transform)
            {
                DestroyNow(child.gameObject);
            }
            go.destroyed = true;
            if (go.transform.parent != null)
            {
                go.transform.parent.children.Remove(go.transform);
            }
            objects.Remove(go);
        }

        static void Unload(Component component, bool active)
        {
            var b = component as MonoBehaviour;
            if (b != null && b.awoken)
            {
                if (active && b.enabled)
                {
                    Call(b, "OnDisable", null);
                }
                Call(b, "OnDestroy", null);
            }
            component.destroyed = true;
        }

        internal static void QueueLoad(string name, bool additive)
        {
            loadQueue.Add(new KeyValuePair<string, bool>(name, additive));
        }

        /// <summary>
        /// Clones an object with its children and components; references inside the clone to parts
        /// of the original are pointed at the clone's parts, and event subscriptions are not copied.
        /// </summary>
        internal static Object Instantiate(Object original)
        {
            var component = original as Component;
            var source = original as GameObject ?? (component != null ? component.gameObject : null);
            if (source == null)
            {
                var copy = original.CloneRaw();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, null, map);
            clone.name = source.name + "(Clone)";
            foreach (var cloned in map.Values)
            {
                if (cloned is Component && !(cloned is Transform))
                {
                    Remap(cloned, map);
                }
            }
            if (clone.activeInHierarchy)
            {
                ActivationChanged(clone, true);
            }
            return component != null ? map[component] : clone;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name);
            go.layer = source.layer;
            go.SetActive(source.activeSelf);
            Transform t = go.transform;
            t.parent = parent;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = t;
            foreach (var c in source.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                var copy = (Component)c.CloneRaw();
                copy.owner = go;
                var b = copy as MonoBehaviour;
                if (b != null)
                {
                    b.awoken = false;
                    b.started = false;
                }
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform)
            {
                CloneTree(child.gameObject, t, map);
            }
            return go;
        }

        static void Remap(Object clone, Dictionary<Object, Object> map)
        {
            for (Type t = clone.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(clone);
                    if (value is Delegate)
                    {
                        field.SetValue(clone, null);
                    }
                    else if (value is Object)
                    {
                        field.SetValue(clone, Mapped(value, map));
                    }
                    else if (value is IList)
                    {
                        var list = value is Array ? (IList)((Array)value).Clone() : (IList)Activator.CreateInstance(value.GetType(), value);
                        for (int i = 0; i < list.Count; i++)
                        {
                            list[i] = Mapped(list[i], map);
                        }
                        field.SetValue(clone, list);
                    }
                }
            }
        }

        static object Mapped(object value, Dictionary<Object, Object> map)
        {
            Object mapped;
            return value is Object && map.TryGetValue((Object)value, out mapped) ? mapped : value;
        }
    }
}
