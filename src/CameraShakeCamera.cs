/*
 * Adds a shake offset from a transform to a base camera's POV, scaled by Influence, which
 * PlayShake tweens up and then back to zero.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;


  /// <summary>
  /// Applies camera shake with a given intensity and duration
  /// </summary>
  public class CameraShakeCamera : Engine.CameraModifier
  {
   #region Fields

    public float Influence = 1.0f;

    [SerializeField]
    Transform _shakeTransform;

    [ExposedMethod("PlayShake")]
    public string TestShake = "Play Shake";

    float m_desiredShakeIntensity;

   #endregion Fields

   #region Methods

    protected override Engine.POV ModifyPOV(Engine.CameraBase baseCamera)
    {
      Engine.POV pov = BaseCamera != null ? BaseCamera.POV.Clone() : null;
 	    
      // Position scales linearly with Influence.
      pov.Position += _shakeTransform.localPosition * Influence;
      // Slerp clamps Influence to 0..1, so rotation ranges from none to the transform's full local
      // rotation.
      pov.Orientation *= Quaternion.Slerp(Quaternion.identity, _shakeTransform.localRotation, Influence);

      return pov;
    }

    public void PlayShake(float intensity, float duration, float fadeTime)
    {     
      // HOTween finds the field by the name "Influence", so renaming it breaks the tween. With
      // intensity 2, duration 0.5 and fadeTime 1, Influence rises linearly to 2 over 0.5 seconds
      // and then eases to 0 over 1 second.
      TweenParms tpIn = new TweenParms().Prop("Influence", intensity).Ease(EaseType.Linear).
        OnComplete(delegate(TweenEvent data) {
          float fadeOut = 0.0f;

          TweenParms tpOut = new TweenParms().Prop("Influence", fadeOut).Ease(EaseType.EaseInCubic);
          HOTween.To(this, fadeTime, tpOut);
        });

      // Tween for some duration
      HOTween.To(this, duration, tpIn);
    }
   #endregion Methods
  }
