using UnityEngine;

/// <summary>
/// A burner or spread on a collider: a bread section touching it is toasted (or spread) at its strength.
/// </summary>
public class BreadTextureEffector : MonoBehaviour
{
    public DynamicBreadTexture.Type type = DynamicBreadTexture.Type.Burn;

    /// <summary>How much each burn step toasts; burners such as the toaster and the boiler drive it.</summary>
    public float burnRate = 1f;

    /// <summary>When set, a collision takes its contact normal as the direction.</summary>
    public bool useNormalDirection;

    /// <summary>The side it toasts: a section toasts the face that this points into.</summary>
    public Vector3 burnDirection = Vector3.up;

    /// <summary>Toasts both faces of a section at once.</summary>
    public bool bothSides;

    /// <summary>How fast a touching section builds up burn steps (and smoke).</summary>
    public float burnStrength = 1f;
}
