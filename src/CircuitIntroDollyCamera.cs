/// <summary>
/// A distinct type over DollyZoomCameraModifier that adds no members of its own.
/// </summary>
public class CircuitIntroDollyCamera : DollyZoomCameraModifier
{
    
}
