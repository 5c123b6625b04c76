// Stand-in for Unity's GameObject: a node of the scene tree holding components, active or not.
// Unity's messages (Awake, OnEnable, OnDisable, OnDestroy) are sent as activeInHierarchy changes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool live;

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = live = true;
            transform = Attach(new Transform());
            roots.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; }
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Refresh();
        }

        public T AddComponent<T>() where T : Component
        {
            var component = Attach((T)System.Activator.CreateInstance(typeof(T), true));
            if (live && component is MonoBehaviour behaviour)
                behaviour.SetLive(true);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        internal void RemoveComponent(Component component)
        {
            if (component is MonoBehaviour behaviour)
                behaviour.Destroyed(live);
            components.Remove(component);
        }

        // Sends the messages of every object below this one whose activeInHierarchy changed.
        internal void Refresh()
        {
            if (live != activeInHierarchy)
            {
                live = !live;
                foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
                    behaviour.SetLive(live);
            }
            foreach (var child in transform.children.ToArray())
                child.gameObject.Refresh();
        }

        internal GameObject CopyTree(Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(name) { activeSelf = activeSelf, live = false };
            roots.Remove(copy);
            copies[this] = copy;
            copies[transform] = copy.transform;
            foreach (var component in components.Where(c => c != transform))
                copies[component] = copy.Attach((Component)System.Activator.CreateInstance(component.GetType(), true));
            foreach (var child in transform.children)
                child.gameObject.CopyTree(copies).transform.Adopt(copy.transform);
            return copy;
        }

        internal void DestroyTree()
        {
            foreach (var child in transform.children.ToArray())
                child.gameObject.DestroyTree();
            foreach (var component in components.ToArray())
                RemoveComponent(component);
            transform.Adopt(null);
            roots.Remove(this);
        }

        // The active objects of the scene, parents before children, in the order they were added.
        internal static IEnumerable<GameObject> Live() => roots.ToArray().SelectMany(r => r.LiveTree());

        IEnumerable<GameObject> LiveTree() => activeSelf
            ? transform.children.ToArray().SelectMany(c => c.gameObject.LiveTree()).Prepend(this)
            : Enumerable.Empty<GameObject>();
    }
}
