// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject): the members the game calls. The frame loop that drives them is
// in EngineHost.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A destroyed object compares equal to null and tests false, as in Unity.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        private string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a;
            bool bNull = !b;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return this == other as Object;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Returns the bare name, whereas Unity's Object.ToString appends the full type name in
            // parentheses after it, such as (UnityEngine.GameObject).
            return name;
        }

        internal Object CloneRaw()
        {
            var clone = (Object)MemberwiseClone();
            clone.destroyed = false;
            return clone;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)EngineHost.Instantiate(original);
        }

        public static void Destroy(Object obj)
        {
            EngineHost.Destroy(obj);
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            foreach (var go in EngineHost.Objects())
            {
                if (go.activeInHierarchy && go.GetComponent<T>() != null)
                {
                    return go.GetComponent<T>();
                }
            }
            return null;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            // Only the parameterless constructor runs here before the name is set, so Awake and
            // OnEnable are never called on the new instance; Unity's CreateInstance calls both.
            return new T { name = typeof(T).Name };
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene = true;
        private bool active = true;

        public int layer;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            var t = new Transform();
            t.owner = this;
            components.Add(t);
            EngineHost.Register(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null ? inScene : transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            if (activeInHierarchy != was)
            {
                EngineHost.ActivationChanged(this, value);
            }
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (var c in components)
            {
                if (c is T && !c.destroyed)
                {
                    return (T)c;
                }
            }
            return null;
        }

        public List<T> GetComponents<T>() where T : Component
        {
            var list = new List<T>();
            foreach (var c in components)
            {
                if (c is T && !c.destroyed)
                {
                    list.Add((T)c);
                }
            }
            return list;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds the components that RequireComponent names first, then wakes the new one at once when
        /// the object is active, as Unity does.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                bool present = false;
                foreach (var c in components)
                {
                    present |= r.type.IsInstanceOfType(c);
                }
                if (!present)
                {
                    AddComponent(r.type);
                }
            }
            var component = (Component)Activator.CreateInstance(type);
            component.owner = this;
            components.Add(component);
            if (activeInHierarchy)
            {
                EngineHost.Wake(component);
            }
            return component;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!EngineHost.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Broadcast(this, methodName, parameter) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
            }
        }

        static bool Broadcast(GameObject go, string methodName, object parameter)
        {
            bool received = EngineHost.Send(go, methodName, parameter);
            foreach (Transform child in go.transform)
            {
                received |= Broadcast(child.gameObject, methodName, parameter);
            }
            return received;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>() where T : Component
        {
            return owner.GetComponent<T>();
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            owner.SendMessage(methodName, value, options);
        }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            owner.BroadcastMessage(methodName, parameter, options);
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                if (this is MonoBehaviour && ((MonoBehaviour)this).awoken && owner.activeInHierarchy)
                {
                    EngineHost.Call(this, value ? "OnEnable" : "OnDisable", null);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineHost.StartCoroutine(this, routine);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
