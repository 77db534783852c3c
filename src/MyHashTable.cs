/*
 * Wraps a Hashtable behind Java-style methods; get returns null for a missing key and put replaces
 * any existing entry, because Hashtable.Add throws on a duplicate key.
 */
using System;
using System.Collections;

public class MyHashTable
{
    public Hashtable h = new Hashtable();
    public MyHashTable()
    {
    }

    public Object get(Object k)
    {
        return h[k];
    }

    public void clear()
    {
        h.Clear();
    }

    public IDictionaryEnumerator GetEnumerator()
    {
        return h.GetEnumerator();
    }
    public int size()
    {
        return h.Count;
    }
    public void put(Object k, Object v)
    {
        if (h.ContainsKey(k))
        {
            h.Remove(k);
        }
        h.Add(k, v);
    }
    /// <summary>
    /// Removing an absent key does nothing.
    /// </summary>
    public void remove(Object k)
    {
         
            h.Remove(k);
       
        
    }

    public void Remove(string key)
    {
        h.Remove(key);
    }

    public bool containsKey(Object key)
    {
        return h.ContainsKey(key);
    }
}
