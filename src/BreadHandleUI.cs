using UnityEngine;
using Engine.Constants;
using Holoville.HOTween;
using Engine.Motion;
using UnityEngine.UI;

/// <summary>
/// Has no members.
/// </summary>
public class BreadHandleUI : MonoBehaviour
{

}
