/*
 * Exposes another camera's POV as a copy of its own, or null when no source is set.
 */
using UnityEngine;

  public class CameraPOVProvider : Engine.CameraBase
  {
   #region Public Fields

    public Engine.CameraBase Camera;

   #endregion Public Fields

        #region Methods         

    protected override Engine.POV CalculatePOV()
    {
      return Camera != null ? Camera.POV.Clone() : null;
    }

    #endregion
  }
