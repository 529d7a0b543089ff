/*
 * UDictionary is a Dictionary that Unity can serialize, because its entries are mirrored into two
 * parallel serialized lists. Before saving, OnBeforeSerialize rewrites keys and values from the
 * dictionary contents. After loading, OnAfterDeserialize clears the dictionary and rebuilds it
 * from those lists, pairing items by index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Diagnostics;

using UnityEngine;

[Serializable]
[ComVisible(false)]
[DebuggerDisplay("Count = {Count}")]
public class UDictionary<TKey, TValue>
    : Dictionary<TKey, TValue>, ISerializable, IDeserializationCallback,
      ISerializationCallbackReceiver
{
    public UDictionary() { }
    public UDictionary(IEqualityComparer<TKey> comparer) : base(comparer) { }
    public UDictionary(IDictionary<TKey, TValue> dictionary) : base(dictionary) { }
    public UDictionary(int capacity) : base(capacity) { }
    public UDictionary(IDictionary<TKey, TValue> dictionary, IEqualityComparer<TKey> comparer) :
        base(dictionary, comparer) { }
    public UDictionary(int capacity, IEqualityComparer<TKey> comparer) : base(capacity, comparer) { }

    /// <summary>
    /// These return the live backing lists, not copies, so edits to them only reach the dictionary
    /// on the next deserialize.
    /// </summary>
    public List<TKey> SerializedKeys { get { return keys; } }
    public List<TValue> SerializedValues { get { return values; } }

    [SerializeField]
    private List<TKey> keys = new List<TKey>();

    [SerializeField]
    private List<TValue> values = new List<TValue>();

    public virtual void OnAfterDeserialize()
    {
        Clear();

        // Only pairs up to the shorter list are used, so any unmatched extra keys or values are
        // ignored.
        int count = Math.Min(keys.Count, values.Count);

        for (int i = 0; i < count; ++i)
        {
            // The indexer is used instead of Add, so a repeated key overwrites the earlier value
            // (the last one wins) rather than throwing.
            this[keys[i]] = values[i];
        }
    }

    public virtual void OnBeforeSerialize()
    {
        // The lists are cleared first so that repeated serialize passes do not append the entries
        // again.
        keys.Clear();
        values.Clear();

        foreach(KeyValuePair<TKey, TValue> pair in this)
        {
            keys.Add(pair.Key);
            values.Add(pair.Value);
        }
    }
}
