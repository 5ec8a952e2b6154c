namespace Engine
{
    /// <summary>
    /// The shape of a timed blend's weight over its duration.
    /// </summary>
    public enum BlendFunctions
    {
        Linear
    }
}
