namespace Engine.Input
{
  /// <summary>
  /// Provides information about the state of input from a previous `InputOperation`.
  /// </summary>
  public abstract class InputOperation
  {
    public InputOperation() {}

    public InputOperation( params IInputSignal[] signals )
    {
      m_signals = signals;
    }

    public abstract bool IsPerforming {
      get;
    }

    /// <summary>
    /// Null when the parameterless constructor is used, so derived members that iterate it then
    /// throw.
    /// </summary>
    protected IInputSignal[] m_signals;
  }

}
