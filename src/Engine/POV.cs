using System;
using UnityEngine;

namespace Engine
{
  /// <summary>
  /// A POV defines the orientation and position of the viewer. 
  /// </summary>
  public class POV
  {
   #region Static Fields

    /// <summary>
    /// Standard POV at origin no Rotation
    /// </summary>
    public static readonly POV None = new POV(Vector3.zero, Quaternion.identity, 45);

   #endregion Static Fields

   #region Fields

    /// <summary>
    /// World space position
    /// </summary>
    public Vector3 Position;

    /// <summary>
    /// Orientation
    /// </summary>
    public Quaternion Orientation;

    /// <summary>
    /// The FOV
    /// </summary>
    public float FOV = 70.0f;

   #endregion Fields

   #region Constructor

    /// <summary>
    /// Position is zero, FOV is 70, and Orientation is the all-zero struct default rather than
    /// Quaternion.identity.
    /// </summary>
    public POV()
    {

    }

    public POV(Vector3 position, Quaternion orientation, float fov)
    {
      this.Position = position;
      this.Orientation = orientation;
      this.FOV = fov;
    }

    #endregion

   #region Inquiry
  /// <summary>
    /// Clone this instance.
    /// </summary>
    /// <returns>Clone.</returns>
    public POV Clone()
    {
      // Returns a separate instance, so a caller can change the copy without affecting the source
      // POV.
      return new POV(Position, Orientation, FOV);
    }
   #endregion Inquiry

   #region Static
    /// <summary>
    /// Blend the specified POVs together. 
    /// </summary>
    /// <param name="_a"></param>
    /// <param name="_b"></param>
    /// <param name="_alpha"></param>
    public static POV Blend(POV _a, POV _b, float _alpha)
    {
      // Alpha 0 gives _a and alpha 1 gives _b. Lerp and Slerp clamp alpha to [0,1]. For example,
      // FOV 40 and 60 at alpha 0.25 gives 45. Always returns a new POV and leaves both inputs
      // unchanged.
      POV pov = new POV();
      pov.Position = Vector3.Lerp(_a.Position, _b.Position, _alpha);
      pov.FOV = Mathf.Lerp(_a.FOV, _b.FOV, _alpha);
      pov.Orientation = Quaternion.Slerp(_a.Orientation, _b.Orientation, _alpha);

      
      return pov;
    }
    #endregion

   #region Overrides
    public override string ToString()
    {
      return string.Format("P: {0}, R: {1}, F: {2}", Position, Orientation.eulerAngles, FOV);
    }

   #endregion

   #region Inner Classes
    /// <summary>
    /// Relative Modifier for a POV
    /// </summary>
    [System.Obsolete("Incomplete")]
    public class Modifier
    {
      public Vector3 DeltaPosition;
      public Quaternion DeltaOrientation;

      public Modifier()
      {

      }
      public Modifier(Vector3 position, Quaternion orientation)
      {
        DeltaPosition = position;
        DeltaOrientation = orientation;
      }

      /// <summary>
      /// Blends the deltas like POV.Blend, with no FOV term.
      /// </summary>
      public static Modifier Blend(Modifier a, Modifier b, float pct)
      {
        return new Modifier
        {
          DeltaPosition = Vector3.Lerp(a.DeltaPosition, b.DeltaPosition, pct),
          DeltaOrientation = Quaternion.Slerp(a.DeltaOrientation, b.DeltaOrientation, pct)
        };
      }
    }
   #endregion Inner Classes
  }
}
