// Stand-in for Unity's Addressables: a catalogue of assets by key and label, which the start fills.
// Loads complete at once.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public struct AsyncOperationHandle<T>
    {
        public Task<T> Task { get; internal set; }
    }
}

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        static readonly Dictionary<string, (Object asset, string[] labels)> catalogue = new Dictionary<string, (Object, string[])>();

        public static void Register(string key, Object asset, params string[] labels) => catalogue[key] = (asset, labels);

        public static AsyncOperationHandle<IList<T>> LoadAssetsAsync<T>(string label, Action<T> callback)
        {
            var assets = catalogue.Values.Where(e => e.labels.Contains(label)).Select(e => e.asset).OfType<T>().ToList();
            assets.ForEach(a => callback?.Invoke(a));
            return Done<IList<T>>(assets);
        }

        internal static Object Load(string key) => catalogue[key].asset;

        internal static AsyncOperationHandle<T> Done<T>(T result) => new AsyncOperationHandle<T> { Task = Task.FromResult(result) };
    }

    public class AssetReferenceGameObject
    {
        public AssetReferenceGameObject(string guid) { AssetGUID = guid; }

        public string AssetGUID { get; }

        /// <summary>
        /// Any non-empty GUID passes here; Unity's AssetReference also needs the key to parse as a
        /// GUID.
        /// </summary>
        public bool RuntimeKeyIsValid() => !string.IsNullOrEmpty(AssetGUID);

        /// <summary>
        /// An unregistered GUID throws here at once; Unity instead fails the operation.
        /// </summary>
        public AsyncOperationHandle<GameObject> LoadAssetAsync() => Addressables.Done((GameObject)Addressables.Load(AssetGUID));

        public AsyncOperationHandle<GameObject> InstantiateAsync(Transform parent, bool instantiateInWorldSpace) =>
            Addressables.Done(Object.Instantiate((GameObject)Addressables.Load(AssetGUID), parent, instantiateInWorldSpace));
    }
}
