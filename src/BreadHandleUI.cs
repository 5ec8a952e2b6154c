/*
 * Declares an empty component with no fields or behavior of its own.
 */
using UnityEngine;
using Holoville.HOTween;
using UnityEngine.UI;

public class BreadHandleUI : MonoBehaviour
{

}
