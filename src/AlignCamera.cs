/*
 * Builds a view that follows a target transform: optionally matches the target's rotation plus an
 * Euler offset, then places the view at the target plus an offset in that rotated frame. The field
 * of view is always the fixed Fov value. Rotation is computed first because the position step
 * reads it.
 */
using UnityEngine;



public class AlignCamera : Engine.CameraBase
{
 #region Inner Classes

  [System.Serializable]
  public class RotationOptions : object
  {
   #region Fields

    public bool Enabled;
    public Vector3 Offset = Vector3.zero;

   #endregion Fields
  }

  [System.Serializable]
  public class PositionOptions : object
  {
   #region Fields

    public bool Enabled;
    public Vector3 Offset = Vector3.zero;

   #endregion Fields
  }

  [System.Serializable]
  public class ScaleOptions : object
  {
   #region Fields

    public bool Enabled;
    public Vector3 Offset = Vector3.one;

   #endregion Fields
  }

 #endregion Inner Classes

 #region Fields

  [SerializeField]
  private Transform _target;

  public PositionOptions Position = new PositionOptions();
  public RotationOptions Rotation = new RotationOptions();

  public float Fov = 40;

 #endregion Fields



 #region Methods

  protected override Engine.POV CalculatePOV()
  {
   #region Locals

    Engine.POV pov = new Engine.POV();

   #endregion Locals




   #region Compute Rotation

    if(Rotation.Enabled) {
     // The offset is multiplied on the right, so it turns in the target's local frame; an offset
     // of (0,180,0) looks back along the target's forward axis.
     pov.Orientation = _target.rotation * Quaternion.Euler(Rotation.Offset);
    }




   #endregion Compute Rotation

   #region Compute Position

    if(Position.Enabled) {
     // The offset is rotated by the orientation set just above. Offset (0,2,-5) with rotation
     // enabled sits 2 units above and 5 behind along the target's own axes.
     pov.Position = _target.position + pov.Orientation * Position.Offset;
    }

   #endregion Compute Position

   #region Fov


    pov.FOV = Fov;

   #endregion Fov
   
   return pov;
  }

 #endregion Methods
}
