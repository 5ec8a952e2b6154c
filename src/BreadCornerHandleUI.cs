using UnityEngine;

/// <summary>
/// The handle drawn at one corner of the bread, bound to that corner by <see cref="BreadHandlesUI.SetCorner"/>.
/// </summary>
public class BreadCornerHandleUI : MonoBehaviour
{
    public BreadCorners ExpectedCornerType;

    public BreadCornerLabel UI;

    [HideInInspector]
    public BreadControl.BreadCorner Corner;
}
