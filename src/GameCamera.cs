/*
 * Builds the view from a chain of camera modifiers. Awake points the first modifier at the play
 * camera and each later one at the one before it, and CalculatePOV returns a clone of the last
 * non-null modifier's POV. The PlayCamera setter deactivates the previous play camera, activates
 * the new one and rebinds _modifier to it. Lookups return modifiers by type in chain order,
 * including subclasses.
 */
using Engine;
using Engine.Core;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GameCamera : CameraBase
{
    public PivotCameraModifier LookAroundCamera;
    public CameraShakeCamera ShakeCamera;
    public CameraShakeCamera SwayCamera;

    [SerializeField]
    CameraModifier _modifier;

    [SerializeField]
    CameraBase _viewProvider;

    [SerializeField]
    ThirdPersonCamera _playCamera;

    [HideInInspector]
    public List<CameraModifier> ModifierChain;

    public ThirdPersonCamera PlayCamera
    {
        get { return _playCamera; }
        set
        {
            if (_playCamera != null) _playCamera.gameObject.SetActive(false);
            _playCamera = value;
            if (_playCamera != null) _playCamera.gameObject.SetActive(true);
            if (_modifier != null)
            {
                _modifier.BaseCamera = _playCamera;
            }
        }
    }

    public bool FindModifier<T>(out T out_modifier) where T : CameraModifier
    {
        // Returns the first match in chain order. When none matches, the out value is null and the
        // result is false.
        CameraModifier modifier = ModifierChain.Find(m => m is T);
        out_modifier = modifier != null ? (T) modifier : null;
        return out_modifier != null;
    }

    public bool FindModifiers<T>(out IEnumerable<T> out_modifiers) where T : CameraModifier
    {
        List<CameraModifier> modifiers = ModifierChain.FindAll(m => m is T);
        out_modifiers = modifiers.Cast<T>();
        // Count enumerates the cast sequence to report whether any modifier matched.
        return out_modifiers.Count() != 0;
    }

    public T GetModifier<T>() where T : CameraModifier
    {
        var modifier = ModifierChain.Find(m => m is T);
        if (modifier != null)
        {
            return (T) modifier;
        }
        return null;
    }

    public IEnumerable<T> GetModifiers<T>() where T : CameraModifier
    {
            var modifiers = ModifierChain.FindAll(m => m is T);
            return modifiers.Cast<T>();
    }

    public DollyZoomCameraModifier TensionModifier;

    void Awake()
    {
        // Self-assignment runs the setter, which activates the serialized play camera and binds
        // _modifier to it.
        PlayCamera = PlayCamera;
        // The chain must hold at least one modifier, because index 0 is read without a check.
        var cam = ModifierChain[0];
        cam.BaseCamera = _playCamera;
        var prevCam = cam;
        for (int i = 1; i < ModifierChain.Count; i++)
        {
            cam = ModifierChain[i];
            cam.BaseCamera = prevCam;

            prevCam = cam;
        }
    }

    protected override POV CalculatePOV()
    {
        var lastModifier = ModifierChain != null ? ModifierChain.FindLast(m => m != null) : null;
        return lastModifier != null ? lastModifier.POV.Clone() : null;
    }
}
