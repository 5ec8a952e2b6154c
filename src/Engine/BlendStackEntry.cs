namespace Engine
{
    /// <summary>
    /// An object on a BlendStack with its blend factor.
    /// </summary>
    public class BlendStackEntry<T>
    {
        public T ActualObject;
        internal IBlendFactor Factor;

        /// <summary>
        /// The share of the whole, set by the stack's update.
        /// </summary>
        internal float Contribution;
    }
}
