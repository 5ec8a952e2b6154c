using UnityEngine;

/// <summary>
/// The capture of the zero-gravity intro that a screen swipe effect is pointed at in the scene.
/// </summary>
public class ZeroGIntroCapture : MonoBehaviour
{
}
