/*
 * Stores values under two independent keys, a typed key and a string alias, each in its own
 * dictionary; enumeration yields only the typed-key values.
 */
using System.Collections.Generic;

using Engine.Input;

public class InputMapping<K,V> : IEnumerable<V>
{
    private Dictionary<K, V> m_mappings = new Dictionary<K,V>();
    private Dictionary<string, V> m_alisMappings = new Dictionary<string, V>();
    
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }


  /// <summary>
  /// A missing alias returns default(V) instead of throwing; setting goes through Map.
  /// </summary>
  public V this[ string alias ] {
    get {
      if( !m_alisMappings.ContainsKey( alias ) ) {
        return default(V);
      }
      return m_alisMappings[ alias ];
    }
    set {
      Map( alias, value );
    }

  }

  /// <summary>
  /// When K is string, a string argument resolves to the alias indexer, because C# prefers the
  /// member whose parameter is not a type parameter.
  /// </summary>
  public V this[ K name ] {
    get {
      if( ! m_mappings.ContainsKey( name ) ) {
				return default(V);
      }
      return m_mappings[ name ];
    }
    set {
      Map( name, value );
    }
  }

  public bool Get( string alias, out V out_found  ) {
    if( m_alisMappings.ContainsKey( alias ) ) {
      out_found = m_alisMappings[ alias ];
      return true;
    } else {
      out_found = default( V );
      return false;
    }
  }

    public void Map(string alias, V mechanism)
    {
        // Adds a new alias or overwrites the old value, so the last Map for an alias wins.
        if (!m_alisMappings.ContainsKey(alias))
        {
            m_alisMappings.Add(alias, mechanism);
        }
        else
        {
            m_alisMappings[alias] = mechanism;
        }
    }

    public void Map(K key, V mechanism)
    {
        if (!m_mappings.ContainsKey(key))
        {
            m_mappings.Add(key, mechanism);
        }
        else
        {
            m_mappings[key] = mechanism;
        }
    }

  public IEnumerator<V> GetEnumerator() {
    return m_mappings.Values.GetEnumerator();
  }
}
