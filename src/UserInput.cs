using Engine.Input;
using ZenriVik;

/// <summary>
/// A user's input (User.Input): the devices allocated to the user, the traversal key bindings and
/// the input contexts declared for the user.
/// </summary>
public class UserInput
{
    private readonly InputDeviceProvider m_devices = new InputDeviceProvider();
    private readonly InputContextDictionary m_contexts = new InputContextDictionary();
    private TraversalKeyBindings m_keyBindings;

    public UserInput()
    {
        m_devices.AllocateDevice(InputDevices.Keyboard);
        m_devices.AllocateDevice(InputDevices.Mouse);
        m_devices.AllocateDevice(InputDevices.GenericGamepad);
        m_devices.AllocateDevice(InputDevices.SteamControllers[0]);
    }

    public IInputProvider Devices
    {
        get { return m_devices; }
    }

    /// <summary>
    /// Loaded from the preferences on first use; a changed binding is saved and rebinds the
    /// declared traversal context.
    /// </summary>
    public TraversalKeyBindings KeyBindings
    {
        get
        {
            if (m_keyBindings == null)
            {
                m_keyBindings = new TraversalKeyBindings();
                Preferences.LoadKeyBindings(ref m_keyBindings);
                m_keyBindings.Changed += OnKeyBindingsChanged;
            }

            return m_keyBindings;
        }
    }

    private void OnKeyBindingsChanged()
    {
        m_keyBindings.Save();
        var traversal = Context<TraversalInputContext>();
        if (traversal != null)
        {
            traversal.UpdateBindings();
        }
    }

    public T Context<T>() where T : IInputContext
    {
        return m_contexts.GetContext<T>();
    }

    /// <summary>
    /// Gives the context this user's devices and binds them; a context declared again replaces
    /// the earlier one.
    /// </summary>
    public void DeclareContext<T>(T inputContext) where T : IInputContext
    {
        if (inputContext.InputProvider == null)
        {
            inputContext.InputProvider = m_devices;
        }

        inputContext.Initialise();
        m_contexts.RemoveContext<T>();
        m_contexts.AddContext(inputContext);
    }
}
