namespace Engine
{
    /// <summary>
    /// Marks a state a user interface element can be in; see UIActivity.
    /// </summary>
    public interface IActivity
    {
    }
}
