/*
 * Maps string aliases to sets of key mechanisms from one keyboard: MapKeys stores or replaces the
 * mapping for an alias, and Keys returns it.
 */
using System.Collections.Generic;
using Engine.Input.Devices;
using UnityEngine;


namespace Engine.Input
{
  public class KeyboardInputProfile 
  {
    public class KeyMapping
    {
      public string Alias;
      public IInputKey[] Mechanisms;

      public KeyMapping( string alias) {
        Alias = alias;
      }

      public KeyMapping( string alias, params IInputKey[] mechanisms ) {
        Alias = alias;
        Mechanisms = mechanisms;
      }
    }


    public KeyboardInputProfile(IKeyboard device)
    {
      m_device = device;
    }

    public KeyMapping Keys(string alias)
    {
      KeyMapping mapping = null;
      if (m_mappings.TryGetValue(alias, out mapping)) {
        return mapping;
      }
      // Unknown aliases yield null rather than throwing.
      return null;
    }

    public void MapKeys(string alias, params KeyCode[] keys)
    {
      var mapping = new KeyMapping(alias);
      var mechanisms = new List<IInputKey>();
      foreach (var key in keys) {
        // Each KeyCode is resolved through the profile's keyboard, so the mapping holds that
        // device's key objects.
        mechanisms.Add(m_device.Key(key));
      }
      mapping.Mechanisms = mechanisms.ToArray();
      // Assigning by indexer replaces any earlier mapping for the same alias.
      m_mappings[alias] = mapping;
    }

    public void MapKeys(string alias, params IInputKey[] keys)
    {
      m_mappings[alias] = new KeyMapping(alias, keys);
    }

    private Dictionary<string, KeyMapping> m_mappings = new Dictionary<string, KeyMapping>();

    private IKeyboard m_device;
  }
}
