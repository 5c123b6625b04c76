// Stand-in for Unity's UnityEngine.Object: names, Instantiate (copies a GameObject tree as Unity's
// serializer would) and Destroy. Not Unity's code; written from the project's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null, false);

        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        {
            var root = original as GameObject ?? ((Component)(object)original).gameObject;
            var copies = new Dictionary<Object, Object>();
            var copy = root.CopyTree(copies);
            foreach (var pair in copies.Where(p => p.Key is Component))
                CopyFields(pair.Key, pair.Value, copies, typeof(Component));
            copy.name = root.name + "(Clone)";
            copy.transform.SetParent(parent, instantiateInWorldSpace);
            return (T)copies[original];
        }

        public static void Destroy(Object obj)
        {
            // This stub acts at once, while Unity delays the actual destruction until after the
            // current Update loop, so there the object still exists for the rest of that frame.
            if (obj is GameObject gameObject)
                gameObject.DestroyTree();
            else if (obj is Component component)
                component.gameObject.RemoveComponent(component);
        }

        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.Live().SelectMany(g => g.components).OfType<T>().ToArray();

        // Unity copies the fields it serializes: public or [SerializeField], not readonly, no delegates.
        static void CopyFields(object from, object to, Dictionary<Object, Object> copies, Type stop)
        {
            for (var type = from.GetType(); type != stop && type != typeof(object); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((field.IsPublic && !field.IsDefined(typeof(NonSerializedAttribute)) || field.IsDefined(typeof(SerializeField))) &&
                        !field.IsInitOnly && !typeof(Delegate).IsAssignableFrom(field.FieldType))
                        field.SetValue(to, CopyValue(field.GetValue(from), copies));
        }

        // References into the copied tree point at the copies; serializable classes are copied by value.
        static object CopyValue(object value, Dictionary<Object, Object> copies)
        {
            switch (value)
            {
                case null: return null;
                case Object obj: return copies.TryGetValue(obj, out var copy) ? copy : obj;
                case string: return value;
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (var i = 0; i < array.Length; i++)
                        newArray.SetValue(CopyValue(array.GetValue(i), copies), i);
                    return newArray;
                case IList list:
                    var newList = (IList)Activator.CreateInstance(list.GetType());
                    foreach (var item in list)
                        newList.Add(CopyValue(item, copies));
                    return newList;
            }
            // Unity serializes only classes marked [Serializable], so it does not carry a field of
            // any other class type over to the clone, while this stub gives the clone the same
            // instance.
            if (value.GetType().IsValueType || !value.GetType().IsDefined(typeof(SerializableAttribute), false))
                return value;
            var newValue = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, newValue, copies, typeof(object));
            return newValue;
        }
    }
}
