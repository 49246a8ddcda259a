// Part of the stand-in for UnityEngine.Object.Instantiate (Unity engine): clones a GameObject hierarchy and
// copies its components' fields, pointing references into the original hierarchy at the clone's counterparts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Clones original's GameObject hierarchy at the scene root, at position and rotation (world space) when
        /// given, else where the original is; returns the clone of original. Awake and OnEnable run at the end.</summary>
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if (source == null)
            {
                Component component = original as Component;
                if (component == null)
                {
                    throw new NotSupportedException("Only GameObjects and components are instantiated here.");
                }
                source = component.m_GameObject;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            EngineHost.BeginDefer();
            try
            {
                GameObject clone = CloneTree(source, null, map);
                clone.m_Name = source.m_Name + "(Clone)";
                clone.transform.m_LocalPosition = position ?? source.transform.position;
                if (rotation.HasValue || (object)source.transform.m_Parent != null)
                {
                    clone.transform.localRotation = rotation ?? source.transform.rotation;
                }
                foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                {
                    if (pair.Key is Component)
                    {
                        CopyFields(pair.Key, pair.Value, pair.Key is Transform ? typeof(Transform) : typeof(Component), map);
                        Behaviour behaviour = pair.Key as Behaviour;
                        if (behaviour != null)
                        {
                            ((Behaviour)pair.Value).m_Enabled = behaviour.m_Enabled;
                        }
                    }
                }
            }
            finally
            {
                EngineHost.EndDefer();
            }
            return (Object)map[original];
        }

        /// <summary>New GameObjects and empty components for source and its descendants, in hierarchy order.</summary>
        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject clone = new GameObject(source.m_Name, (object)parent == null);
            clone.m_ActiveSelf = source.m_ActiveSelf;
            clone.layer = source.layer;
            map[source] = clone;
            Transform sourceTransform = source.transform;
            if (sourceTransform is RectTransform)
            {
                EngineHost.ReplaceTransform(clone);
            }
            Transform cloneTransform = clone.transform;
            map[sourceTransform] = cloneTransform;
            if ((object)parent != null)
            {
                cloneTransform.m_Parent = parent;
                parent.m_Children.Add(cloneTransform);
            }
            cloneTransform.m_LocalPosition = sourceTransform.m_LocalPosition;
            cloneTransform.m_LocalRotation = sourceTransform.m_LocalRotation;
            cloneTransform.m_LocalScale = sourceTransform.m_LocalScale;
            cloneTransform.localEulerHint = sourceTransform.localEulerHint;
            for (int i = 1; i < source.m_Components.Count; i++)
            {
                Component component = source.m_Components[i];
                Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.m_GameObject = clone;
                clone.m_Components.Add(copy);
                EngineHost.Register(copy);
                EngineHost.ComponentAdded(copy);
                map[component] = copy;
            }
            foreach (Transform child in sourceTransform.m_Children)
            {
                CloneTree(child.m_GameObject, cloneTransform, map);
            }
            return clone;
        }

        /// <summary>Copies the fields declared below stopType. Delegates are not copied. A [Serializable] class of the game
        /// is copied by value only in a field that Unity serializes (public or [SerializeField]); any other plain
        /// reference (not an engine object, list, array or dictionary) is shared, unless the clone's constructor already
        /// gave the field its own object.</summary>
        private static void CopyFields(object source, object target, Type stopType, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != null && t != stopType && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(Declared))
                {
                    if (typeof(Delegate).IsAssignableFrom(field.FieldType))
                    {
                        continue;
                    }
                    bool serialized = (field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && !field.IsDefined(typeof(NonSerializedAttribute), false);
                    object value = field.GetValue(source);
                    object copy = CloneValue(value, map, serialized);
                    if (copy == value && value != null && !(value is Object) && !(value is string) && !value.GetType().IsValueType
                        && field.GetValue(target) != null)
                    {
                        continue;
                    }
                    field.SetValue(target, copy);
                }
            }
        }

        /// <summary>An engine object of the original hierarchy becomes its clone; lists, arrays and dictionaries are
        /// copied with their contents mapped, and so are the game's [Serializable] classes when deep; anything else stays
        /// as it is.</summary>
        private static object CloneValue(object value, Dictionary<object, object> map, bool deep)
        {
            if (value == null || value is Delegate)
            {
                return null;
            }
            object mapped;
            Type type = value.GetType();
            if (value is string || type.IsValueType)
            {
                return value;
            }
            if (map.TryGetValue(value, out mapped))
            {
                return mapped;
            }
            if (value is Object)
            {
                return value;
            }
            Array array = value as Array;
            if (array != null)
            {
                if (array.Rank != 1)
                {
                    return array.Clone();
                }
                Array arrayCopy = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = arrayCopy;
                for (int i = 0; i < array.Length; i++)
                {
                    arrayCopy.SetValue(CloneValue(array.GetValue(i), map, deep), i);
                }
                return arrayCopy;
            }
            if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(List<>) || type.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
            {
                object collection = Activator.CreateInstance(type);
                map[value] = collection;
                IDictionary dictionary = value as IDictionary;
                if (dictionary != null)
                {
                    foreach (DictionaryEntry entry in dictionary)
                    {
                        ((IDictionary)collection).Add(CloneValue(entry.Key, map, deep), CloneValue(entry.Value, map, deep));
                    }
                }
                else
                {
                    foreach (object item in (IList)value)
                    {
                        ((IList)collection).Add(CloneValue(item, map, deep));
                    }
                }
                return collection;
            }
            if (deep && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly && !(type.Namespace ?? "").StartsWith("System"))
            {
                return Copy(value, map);
            }
            return value;
        }

        /// <summary>A new object of value's type with all its fields copied (CloneValue).</summary>
        private static object Copy(object value, Dictionary<object, object> map)
        {
            object copy = RuntimeHelpers.GetUninitializedObject(value.GetType());
            map[value] = copy;
            for (Type t = value.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(Declared))
                {
                    field.SetValue(copy, CloneValue(field.GetValue(value), map, true));
                }
            }
            return copy;
        }
    }
}
