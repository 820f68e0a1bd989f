// A stand-in for Unity's UnityEngine.Object: names, deferred Destroy (a destroyed object then equals
// null), Instantiate of a GameObject hierarchy and FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of all engine objects: a destroyed object compares equal to null, and Destroy only
    /// queues the object for the host. Instantiate clones a GameObject tree in two passes. The
    /// first pass makes the objects and components and fills a map from each original to its copy.
    /// The second copies serialized fields, pointing them through that map.
    /// </summary>
    public class Object
    {
        private string _name = string.Empty;
        internal bool destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>Destroyed at the end of the frame, as Unity does.</summary>
        public static void Destroy(Object obj)
        {
            if ((object)obj != null)
                Host.pendingDestroy.Add(obj);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // A null original fails here with a NullReferenceException, where Unity throws an
            // ArgumentException.
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool wasLoading = Host.loading;
            Host.loading = true;
            GameObject copy = CopyHierarchy(source, null, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, (Component)pair.Value, map);
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Host.loading = wasLoading;
            if (!wasLoading)
                Host.AwakeHierarchy(copy);
            return original is GameObject ? copy : map[original];
        }

        private static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            // Each copy, the root included, keeps its source's name unchanged, where Unity appends
            // "(Clone)" to the root's name.
            var copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.SetActive(source.activeSelf);
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                    continue;
                map[c] = copy.AddComponent(c.GetType());
            }
            foreach (Transform child in source.transform.children.ToArray())
                CopyHierarchy(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>
        /// Copies what Unity serializes: public and [SerializeField] fields of the game's scripts (all
        /// fields of the engine's own components), with references into the original hierarchy
        /// pointed at their copies.
        /// </summary>
        private static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            if (copy is Behaviour behaviour)
                behaviour.SetEnabledSilently(((Behaviour)source).enabled);
            for (Type type = source.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            {
                bool engineType = type.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!engineType && !field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)
                        continue;
                    if (typeof(Delegate).IsAssignableFrom(field.FieldType))
                        continue;
                    field.SetValue(copy, Remap(field.GetValue(source), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        /// <summary>The active objects' components of the type, in the order they were made.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Host.sceneObjects.ToArray()
                .Where(go => !go.destroyed && go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<T>())
                .ToArray();
        }
    }
}
