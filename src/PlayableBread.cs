using UnityEngine;

/// <summary>
/// Marks the bread a level hands to the player.
/// </summary>
public class PlayableBread : MonoBehaviour
{
    public BreadControl Bread;
}
