using UnityEngine;

/// <summary>
/// A prop that breaks; carried in <see cref="SmashableSmashedSignal"/>.
/// </summary>
public interface ISmashable
{
    /// <summary>The collision that smashed it; null when it broke another way.</summary>
    Collision Smasher { get; }
}
