/*
 * Keeps the most recent entries up to a capacity, with the newest at index 0. Store pushes to the
 * front and drops the oldest once the count exceeds capacity.
 */
using System;
using System.Collections.Generic;

public class History<T> 
{
    private List<T> m_entries = new List<T>();
    private int m_capacity = 1;

    public History(int capacity)
    {
        m_capacity = capacity;
        m_entries.Capacity = capacity;
    }

    public List<T> Entries
    {
        // Returns the live list, so outside changes skip the capacity trim.
        get { return m_entries; }
    }

    public void Store(T entry)
    {
        m_entries.Insert(0, entry);
        if (m_entries.Count > m_capacity)
            m_entries.RemoveAt(m_entries.Count - 1);
    }

    public T Retrieve(int iterations)
    {
        // Counts from 1. With entries [c, b, a], Retrieve(1) is c and Retrieve(3) is a.
        // Retrieve(0) and Retrieve(4) return default(T).
        return iterations <= 0 || iterations > m_entries.Count ? default(T) : m_entries[(MathExtensions.Clamp(iterations, 1, Math.Min(m_capacity, m_entries.Count))) - 1];
    }

    public int Count
    {
        get { return m_entries.Count; }
    }

    public bool Contains(T entity)
    {
        return m_entries.Contains(entity);
    }

    public void Clear()
    {
        m_entries.Clear();
    }
}
