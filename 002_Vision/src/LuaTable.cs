/*
 * Provides an int-keyed dictionary over a private Dictionary. Its indexer never throws on a
 * missing key: it inserts a freshly constructed TValue, which is why TValue needs a parameterless
 * constructor. Every other member forwards to the inner dictionary, so Add, TryGetValue and Remove
 * keep the usual Dictionary rules.
 */
using System;
using System.Collections;
using System.Collections.Generic;
public class LuaTable<TValue> : IDictionary<int, TValue>
    where TValue : new()
{
    Dictionary<int,TValue> data = new Dictionary<int, TValue>();

    public TValue this[int key]
    {
        // Reading a missing key also adds an entry. For example, reading t[5] on an empty table
        // returns a new TValue and leaves Count at 1.
        get 
        {
            if (!ContainsKey(key))
            {
                data.Add(key, new TValue());
            }
            return data[key];
        }
        set 
        {
            // The default inserted here is replaced at once by the next line, so setting a key
            // behaves like a plain assignment.
            if (!ContainsKey(key))
            {
                data.Add(key, new TValue());
            }
            data[key] = value;
        }
    }

    public ICollection<int> Keys => data.Keys;

    public ICollection<TValue> Values => data.Values;

    public int Count => data.Count;

    public bool IsReadOnly => false;

    /// <summary>
    /// Unlike the indexer, Add throws when the key is already present.
    /// </summary>
    public void Add(int key, TValue value)
    {
        data.Add(key, value);
    }

    public void Add(KeyValuePair<int, TValue> item)
    {
        this.Add(item.Key, item.Value);
    }

    public void Clear()
    {
        data.Clear();
    }

    public bool Contains(KeyValuePair<int, TValue> item)
    {
        // The match uses the stored value's Equals, which means identity for reference types that
        // do not override it.
        if (data.ContainsKey(item.Key))
            return data[item.Key].Equals(item.Value);
        return false;
    }

    public bool ContainsKey(int key)
    {
        return data.ContainsKey(key);
    }

    /// <summary>
    /// arrayIndex defaults to 0. The inner dictionary's copy throws when the array cannot hold
    /// every pair from that index.
    /// </summary>
    public void CopyTo(KeyValuePair<int, TValue>[] array, int arrayIndex = 0)
    {
       ((ICollection<KeyValuePair<int, TValue>>)data).CopyTo(array, arrayIndex);
    }

    public IEnumerator<KeyValuePair<int, TValue>> GetEnumerator()
    {
        return ((IEnumerable<KeyValuePair<int, TValue>>)(data)).GetEnumerator();
    }

    public bool Remove(int key)
    {
        return data.Remove(key);
    }

    public bool Remove(KeyValuePair<int, TValue> item)
    {
        // Removes only a pair whose key and value both match.
        return ((ICollection<KeyValuePair<int, TValue>>)data).Remove(item);
    }

    /// <summary>
    /// Unlike the indexer, this leaves a missing key absent and returns false with a default value.
    /// </summary>
    public bool TryGetValue(int key, out TValue value)
    {
        return data.TryGetValue(key, out value);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return data.GetEnumerator();
    }
}
