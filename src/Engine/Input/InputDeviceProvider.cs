/*
 * Stores input devices in a dictionary keyed by Type and raises an event when the control scheme
 * changes. The params constructor keys by runtime type but AllocateDevice keys by the type
 * argument, and Device<T> needs an exact key match while GetDevice<T> scans values by
 * assignability, so the two lookups can disagree for the same device.
 */
using System;
using System.Collections.Generic;
using ZenriVik;


namespace Engine.Input
{
  public class InputDeviceProvider : IInputProvider
  {
    public InputDeviceProvider() { }

    public InputDeviceProvider(params IDevice[] devices)
    {
      foreach (var device in devices) {
        // T would be inferred as IDevice here, so each device is keyed by its runtime type instead.
        m_allocatedDevices[device.GetType()] = device;
      }
    }

    // Input Device Allocation
    private Dictionary<Type, IDevice> m_allocatedDevices = new Dictionary<Type, IDevice>();

    public event Action<ControlSchemes> OnControlSchemeChanged;

    private ControlSchemes m_controlScheme;

    public ControlSchemes ControlScheme {
      get {
        return m_controlScheme;
      }
      set {
        // The event fires only on an actual change, so assigning the current scheme again notifies
        // nobody.
        if (m_controlScheme != value) {
          m_controlScheme = value;
          if (OnControlSchemeChanged != null) {
            OnControlSchemeChanged.Invoke(value);
          }
        }
      }
    }

    public bool GetDevice<T>(out T out_device) where T : IDevice
    {
      // Returns the first value assignable to T in dictionary enumeration order, which is
      // unspecified when several devices match.
      foreach (var kv in m_allocatedDevices) {
        if (kv.Value is T) {
          out_device = (T)kv.Value;
          return true;
        }
      }

      out_device = default(T);
      return false;
    }

    public void AllocateDevice<T>(T device) where T : IDevice
    {
      m_allocatedDevices[typeof(T)] = device;
    }

    

    public void UnallocateDevice<T>(T device) where T : IDevice
    {
      // Removes whatever is stored under typeof(T); the device argument is not compared.
      m_allocatedDevices.Remove(typeof(T));
    }

    
    public T Device<T>() where T : IDevice
    {
      IDevice device = null;

      if (m_allocatedDevices.TryGetValue(typeof(T), out device)) {
        return (T)device;
      }

      return default(T);
    }
  }

}
