// Stand-in for Unity's Transform: the parent/child tree and positions, translation only.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Transform : Component
    {
        [SerializeField] Vector3 local;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public Vector3 localPosition { get => local; set => local = value; }
        public Vector3 position
        {
            get => parent == null ? local : parent.position + local;
            set => local = parent == null ? value : value - parent.position;
        }
        public Vector3 forward => Vector3.forward;
        public int childCount => children.Count;

        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list here, while Unity
        /// throws a UnityException saying the transform child is out of bounds.
        /// </summary>
        public Transform GetChild(int index) => children[index];
        public Vector3 TransformPoint(Vector3 point) => position + point;

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            var world = position;
            Adopt(newParent);
            if (newParent == null)
                GameObject.roots.Add(gameObject);
            if (worldPositionStays)
                position = world;
            gameObject.Refresh();
        }

        internal void Adopt(Transform newParent)
        {
            parent?.children.Remove(this);
            GameObject.roots.Remove(gameObject);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }
}
