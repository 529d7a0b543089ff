/*
 * Loads an Addressables asset by key and blocks the calling thread until it is loaded.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;

public class AssetUtil {
    public static T LoadAssetFromAddressables<T>(string key) {
        return Addressables.LoadAssetAsync<T>(key).WaitForCompletion();
    }
}
