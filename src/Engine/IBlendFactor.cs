namespace Engine
{
    /// <summary>
    /// The weight of an entry on a BlendStack, from 0 (none) to 1 (full), advanced each update.
    /// </summary>
    public interface IBlendFactor
    {
        float BlendWeight { get; }

        void Update(float _deltaTime);
    }
}
