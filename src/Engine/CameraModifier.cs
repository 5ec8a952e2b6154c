using UnityEngine;

namespace Engine
{
  /// <summary>
  /// A camera modifier allows you to transform a POV generically
  /// </summary>
  public abstract class CameraModifier : CameraBase
  {
   #region Fields

    public CameraBase BaseCamera;

   #endregion Fields

   #region Properties

    /// <summary>
    /// Enable or disable this modifier... Let it read the POV from the baseCamera
    /// </summary>
    public bool IsActive = true;

   #endregion Properties

   #region Camera Base Methods

    /// <summary>
    /// When inactive, this passes a copy of the base POV through, so ModifyPOV is skipped and the
    /// base camera's instance is never handed out.
    /// </summary>
    protected override POV CalculatePOV()
    {
      return IsActive == false ? BaseCamera.POV.Clone() : ModifyPOV(BaseCamera);
    }

    protected abstract POV ModifyPOV(Engine.CameraBase baseCamera);

   #endregion
  }
}
