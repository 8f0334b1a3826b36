// Stand-in for Unity's engine: GameObject (components, activation, tags and layers, finds, SendMessage).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal bool keepOnLoad;
        internal bool dying;
        internal bool activeSelfFlag = true;
        readonly Transform transformComponent;

        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, where setting a tag that is not
        /// defined in the Tag Manager throws.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is accepted as a layer here, unlike Unity, which rejects a layer outside 0 to 31
        /// with an error.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool addToScene)
        {
            this.name = name;
            transformComponent = new Transform();
            transformComponent.go = this;
            components.Add(transformComponent);
            if (addToScene)
                Host.AddToScene(this);
        }

        public Transform transform { get { return transformComponent; } }

        public GameObject gameObject { get { return this; } }

        public bool CompareTag(string tag) { return this.tag == tag; }

        #region Activation

        public bool activeSelf
        {
            get { return activeSelfFlag; }
            internal set { activeSelfFlag = value; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transformComponent; t != null; t = t.parentTransform)
                {
                    if (!t.go.activeSelfFlag)
                        return false;
                }
                return true;
            }
        }

        // OnEnable/OnDisable (and Awake on first activation) for the scripts whose state changes.
        public void SetActive(bool value)
        {
            if (activeSelfFlag == value)
                return;
            activeSelfFlag = value;
            Host.Refresh(this);
        }

        #endregion

        #region Components

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // Awake and OnEnable at once when the object is active in a scene; Start before its first Update.
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform))
                return transformComponent;
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.go = this;
            components.Add(component);
            if (component is TextMesh && GetComponent(typeof(Renderer)) == null)
                AddComponent(typeof(MeshRenderer));
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
                Host.UpdateState(behaviour);
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in components)
            {
                if (type.IsInstanceOfType(component) && !component.destroyed)
                    return component;
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component component in components)
            {
                if (component.GetType().Name == type && !component.destroyed)
                    return component;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component component in components)
            {
                if (component is T && !component.destroyed)
                    found.Add((T)(object)component);
            }
            return found.ToArray();
        }

        // Depth first, this object first; only active objects.
        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T));
        }

        public Component GetComponentInChildren(Type type)
        {
            if (!activeInHierarchy)
                return null;
            Component own = GetComponent(type);
            if (own != null)
                return own;
            foreach (Transform child in transformComponent.children)
            {
                Component found = child.go.GetComponentInChildren(type);
                if (found != null)
                    return found;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            CollectInChildren(found, includeInactive);
            return found.ToArray();
        }

        void CollectInChildren<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
                return;
            found.AddRange(GetComponents<T>());
            foreach (Transform child in transformComponent.children)
                child.go.CollectInChildren(found, includeInactive);
        }

        #endregion

        #region Messages

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        // Every script on the object (enabled or not) with a method of that name taking no argument or the value.
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (destroyed || !activeInHierarchy)
                return;
            bool received = false;
            foreach (Component component in components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour == null || behaviour.destroyed)
                    continue;
                MethodInfo method = Host.FindMessage(behaviour.GetType(), methodName, value);
                if (method == null)
                    continue;
                received = true;
                ParameterInfo[] parameters = method.GetParameters();
                object[] args = new object[0];
                if (parameters.Length == 1)
                {
                    Type parameterType = parameters[0].ParameterType;
                    args = new object[] { value ?? (parameterType.IsValueType ? Activator.CreateInstance(parameterType) : null) };
                }
                Host.Call(behaviour, method, args);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        #endregion

        #region Finds

        // An active scene object by name, or by path "a/b/c" (the end of its hierarchy path; "/a/b" from a root).
        public static GameObject Find(string name)
        {
            bool fromRoot = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Host.SceneObjects())
            {
                if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy)
                    continue;
                Transform t = go.transformComponent;
                int i = parts.Length - 2;
                for (; i >= 0; i--)
                {
                    t = t.parentTransform;
                    if (t == null || t.go.name != parts[i])
                        break;
                }
                if (i < 0 && (!fromRoot || t.parentTransform == null))
                    return go;
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws
        /// for a tag missing from the Tag Manager.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in Host.SceneObjects())
            {
                if (go.tag == tag && go.activeInHierarchy)
                    found.Add(go);
            }
            return found.ToArray();
        }

        #endregion
    }
}
