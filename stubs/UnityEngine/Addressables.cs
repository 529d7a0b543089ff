// A stand-in for Unity's Addressables (no engine): an address is the path of a file among the running
// program's files, and loading finishes at once. A text file loads as a TextAsset; no file, no asset.
namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public struct AsyncOperationHandle<TObject>
    {
        private readonly TObject result;

        internal AsyncOperationHandle(TObject result)
        {
            this.result = result;
        }

        public TObject WaitForCompletion() => result;
    }
}

namespace UnityEngine.AddressableAssets
{
    using System;
    using System.IO;
    using UnityEngine.ResourceManagement.AsyncOperations;

    public static class Addressables
    {
        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
        {
            string path = Path.Combine(AppContext.BaseDirectory, key.ToString());
            object asset = File.Exists(path) ? new TextAsset(File.ReadAllText(path)) : null;
            return new AsyncOperationHandle<TObject>(asset is TObject loaded ? loaded : default);
        }
    }
}
