namespace Engine.Input
{
  /// <summary>
  /// Operations that perform mapping between physical device and logical abstraction.
  /// </summary>
  public abstract class InputMappings<T> where T : IDevice
  {
    public InputMappings() { }

    public InputMappings(T device)
    {
      m_device = device;
    }

    /// <summary>
    /// Stays default(T) when the parameterless constructor is used.
    /// </summary>
    protected T m_device = default(T);
  }


  public abstract class InputMappings
  {
    public InputMappings() { }

    /// <summary>
    /// The button is not stored; this currently has no effect.
    /// </summary>
    public void AddButton( string buttonName, IInputButton button )
    {
      
    }
  }

  
}
