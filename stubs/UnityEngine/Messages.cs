// Part of the stand-in for the Unity engine's message dispatch: finds the methods that Unity calls by name
// (Awake, Update, SendMessage targets, ...) on a script's type by reflection; the most-derived declaration wins.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class Messages
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<Type, Messages> byType = new Dictionary<Type, Messages>();
        private static readonly Dictionary<(Type, string, Type), MethodInfo> receivers = new Dictionary<(Type, string, Type), MethodInfo>();

        internal MethodInfo Awake, OnEnable, Start, Main, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy;

        internal static Messages Of(Type type)
        {
            Messages messages;
            if (!byType.TryGetValue(type, out messages))
            {
                messages = new Messages
                {
                    Awake = Find(type, "Awake"),
                    OnEnable = Find(type, "OnEnable"),
                    Start = Find(type, "Start"),
                    Main = Find(type, "Main"),
                    FixedUpdate = Find(type, "FixedUpdate"),
                    Update = Find(type, "Update"),
                    LateUpdate = Find(type, "LateUpdate"),
                    OnDisable = Find(type, "OnDisable"),
                    OnDestroy = Find(type, "OnDestroy")
                };
                byType.Add(type, messages);
            }
            return messages;
        }

        /// <summary>The per-frame message bound to the component, or null when its type has none.</summary>
        internal static Action Bind(MethodInfo method, MonoBehaviour behaviour)
        {
            if (method == null)
            {
                return null;
            }
            if (method.ReturnType == typeof(void))
            {
                return (Action)method.CreateDelegate(typeof(Action), behaviour);
            }
            return () => method.Invoke(behaviour, null);
        }

        /// <summary>The parameterless instance method of that name.</summary>
        private static MethodInfo Find(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo method = t.GetMethod(name, Declared, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    return method;
                }
            }
            return null;
        }

        /// <summary>The method of that name that a message with this value reaches: one whose single parameter takes the
        /// value, else a parameterless one (else, with no value, one with a single reference-type parameter).</summary>
        internal static MethodInfo FindReceiver(Type type, string name, object value)
        {
            var key = (type, name, value == null ? null : value.GetType());
            MethodInfo found;
            if (receivers.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                MethodInfo none = null, one = null;
                foreach (MethodInfo method in t.GetMethods(Declared))
                {
                    if (method.Name != name || method.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    ParameterInfo[] parameters = method.GetParameters();
                    if (parameters.Length == 0)
                    {
                        none = method;
                    }
                    else if (parameters.Length == 1 && (value == null ? !parameters[0].ParameterType.IsValueType : parameters[0].ParameterType.IsInstanceOfType(value)))
                    {
                        one = method;
                    }
                }
                found = value != null ? one ?? none : none ?? one;
            }
            receivers.Add(key, found);
            return found;
        }
    }
}
