// Stand-in for Unity's Component, Behaviour and MonoBehaviour. A MonoBehaviour receives Unity's
// messages, found by name whether public or private; an exception in one is logged and play goes on.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>
    /// Has no enabled property, unlike Unity's Behaviour.
    /// </summary>
    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        bool awake;
        internal bool started;
        internal bool destroyed;

        internal void SetLive(bool live)
        {
            if (live && !awake)
            {
                awake = true;
                Send("Awake");
            }
            Send(live ? "OnEnable" : "OnDisable");
        }

        internal void Destroyed(bool live)
        {
            if (live)
                Send("OnDisable");
            if (awake)
                Send("OnDestroy");
            destroyed = true;
        }

        internal void Send(string message)
        {
            var key = (GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var type = GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                messages[key] = method;
            }
            try
            {
                method?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }
}
