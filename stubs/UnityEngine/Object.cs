// Stand-in for Unity's engine: Object, with Unity's null semantics, Instantiate, Destroy and the scene-wide finds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextInstanceId;

        int instanceId = ++nextInstanceId;
        string objectName;
        internal bool destroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return objectName; }
        internal virtual void SetName(string value) { objectName = value; }

        public int GetInstanceID() { return instanceId; }

        public override string ToString()
        {
            return (destroyed ? "null" : name) + " (" + GetType().FullName + ")";
        }

        #region Null semantics

        // A destroyed object compares equal to null and is false as a bool, as in Unity.
        static bool IsAlive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xAlive = IsAlive(x), yAlive = IsAlive(y);
            if (!xAlive && !yAlive)
                return true;
            if (!xAlive || !yAlive)
                return false;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object o) { return IsAlive(o); }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
                return false;
            return this == (Object)other;
        }

        public override int GetHashCode() { return instanceId; }

        #endregion

        #region Instantiate

        public static Object Instantiate(Object original)
        {
            return Clone(original, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, true, position, rotation);
        }

        static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
        {
            if (!IsAlive(original))
                throw new ArgumentException("The Object you want to instantiate is null.");

            GameObject sourceObject = original as GameObject;
            if (sourceObject == null && original is Component)
                sourceObject = ((Component)original).gameObject;
            if (sourceObject == null)
            {
                // MemberwiseClone is shallow, so reference fields such as a Material's colour
                // dictionary stay shared with the original, unlike Unity, whose copy of such an
                // object is independent of it.
                Object copy = (Object)original.MemberwiseClone();
                copy.instanceId = ++nextInstanceId;
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneObjects(sourceObject, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, map);
            }

            root.name = sourceObject.name + "(Clone)";
            root.transform.localPosition = placed ? position : sourceObject.transform.position;
            root.transform.localRotation = placed ? rotation : sourceObject.transform.rotation;
            root.transform.localScale = sourceObject.transform.localScale;

            Host.AddToScene(root);
            return map[original];
        }

        // New objects and components for the hierarchy, not yet in the scene; map links originals to clones.
        static GameObject CloneObjects(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(source.name, false);
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone.activeSelf = source.activeSelf;
            Transform from = source.transform, to = clone.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            map[source] = clone;
            map[from] = to;

            foreach (Component component in source.components)
            {
                if (component is Transform)
                    continue;
                Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.go = clone;
                if (component is Behaviour)
                    ((Behaviour)copy).enabledFlag = ((Behaviour)component).enabledFlag;
                clone.components.Add(copy);
                map[component] = copy;
            }

            foreach (Transform child in from.children)
            {
                GameObject childClone = CloneObjects(child.gameObject, map);
                childClone.transform.parentTransform = to;
                to.children.Add(childClone.transform);
            }
            return clone;
        }

        // Engine components copy their whole state; scripts copy the fields Unity serializes
        // (public or [SerializeField], not [NonSerialized] or readonly, of a serializable type).
        static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            for (Type type = source.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            {
                bool engine = type.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (engine ? !field.IsDefined(typeof(NonSerializedAttribute), false) : IsSerialized(field))
                        field.SetValue(target, CopyValue(field.GetValue(source), map, 0));
                }
            }
        }

        static bool IsSerialized(FieldInfo field)
        {
            if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly || field.IsLiteral)
                return false;
            if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), true))
                return false;
            return IsSerializableType(field.FieldType);
        }

        static bool IsSerializableType(Type type)
        {
            if (type.IsArray)
                return type.GetArrayRank() == 1 && IsSerializableElement(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializableElement(type.GetGenericArguments()[0]);
            return IsSerializableElement(type);
        }

        static bool IsSerializableElement(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
                return true;
            if (type.IsValueType)
                return type.Assembly == typeof(Object).Assembly || type.IsDefined(typeof(SerializableAttribute), false);
            return type.IsClass && !type.IsAbstract && !type.IsGenericType && type.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Delegate).IsAssignableFrom(type);
        }

        // References into the cloned hierarchy point at the clones; arrays, lists and [Serializable] classes are copied.
        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
                return null;
            Object unityObject = value as Object;
            if (!ReferenceEquals(unityObject, null))
            {
                Object clone;
                return map.TryGetValue(unityObject, out clone) ? clone : unityObject;
            }
            Type type = value.GetType();
            if (type.IsValueType || type == typeof(string) || depth > 7)
                return value;
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                    copy.SetValue(CopyValue(source.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                    copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type) && type.Assembly != typeof(Object).Assembly)
            {
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object fieldValue = field.GetValue(value);
                        field.SetValue(copy, IsSerialized(field) ? CopyValue(fieldValue, map, depth + 1) : fieldValue);
                    }
                }
                return copy;
            }
            return value;
        }

        #endregion

        #region Destroy

        // At the end of the frame (or t seconds of game time later): OnDisable, then OnDestroy.
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsAlive(obj))
                Host.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsAlive(obj))
                Host.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
                go = ((Component)target).gameObject;
            if (go != null)
                go.transform.root.gameObject.keepOnLoad = true;
        }

        #endregion

        #region Finds

        // Live scene objects only (on active game objects; no assets).
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Host.SceneObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    found.Add(go);
                foreach (Component component in go.components)
                {
                    if (type.IsInstanceOfType(component))
                        found.Add(component);
                }
            }
            Array result = Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), found.Count);
            for (int i = 0; i < found.Count; i++)
                result.SetValue(found[i], i);
            return (Object[])result;
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] found = FindObjectsOfType(type);
            return found.Length > 0 ? found[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        #endregion
    }
}
