/*
 * Drives a pair of opposed thrust particle emitters and a looping 3D sound from one signed thrust
 * value. TryInit builds them once. The Thrust setter then picks which emitter fires and scales
 * lifetime and volume by the magnitude.
 */
using UnityEngine;
using Assets.Scripts.Core;

public class BreadRocket : MonoBehaviour
{
	[SerializeField]
	private GameObject _zeroGThrustParticleSystemPrefab;

	private ParticleSystem _positive;
	private ParticleSystem _negative;

	private IAudioHandle _sfx;

	private float _currentThrustAbs;
	private float _sfxVolumeAmplitudeModifier = 1f;

	public float Thrust
	{
		set
		{
			_currentThrustAbs = Mathf.Abs(value);

			// A negative thrust lights the emitter on the positive-Y side, and a positive thrust
			// lights the opposite one. Zero lights neither.
			_positive.enableEmission = value < 0;
			_negative.enableEmission = value > 0;

			_positive.startLifetime = _negative.startLifetime = Mathf.Clamp01(_currentThrustAbs);
			// Example: thrust -1 with a modifier of 2 gives volume 1 × 0.125 × 2 = 0.25.
			_sfx.Volume = _currentThrustAbs * 0.125f * _sfxVolumeAmplitudeModifier;
		}
	}

	protected void Start()
	{
		TryInit(_sfxVolumeAmplitudeModifier);
	}

	public void TryInit(float sfxVolumeAmplitudeModifier)
	{
		_sfxVolumeAmplitudeModifier = sfxVolumeAmplitudeModifier;

		// The null check stops repeated calls from building anything twice, but each call still
		// replaces the volume modifier.
		if (_positive == null)
		{
			_positive = this.CreateParticleSystemAt(new Vector3(0, 0.138f, 0), Quaternion.Euler(-90, 0, 0));
			_negative = this.CreateParticleSystemAt(new Vector3(0, -0.138f, 0), Quaternion.Euler(90, 0, 0));
			
			var audio = GameServices.Get<IAudioService>();
			_sfx = audio.Play3DSoundFollowingTransform("BreadRocket", this.transform, true);
			_sfx.DontDestroyWhenFinished();
			_sfx.Volume = 0;
			Thrust = 0;
		}
	}

	protected void OnDisable()
	{
		if (_sfx.IsPlaying)
		{
			_sfx.TogglePause();
		}
	}

	private ParticleSystem CreateParticleSystemAt(Vector3 pos, Quaternion rotation)
	{
		var obj = (GameObject)GameObject.Instantiate(_zeroGThrustParticleSystemPrefab);

		obj.transform.parent = this.transform;
		obj.transform.localPosition = pos;
		obj.transform.localRotation = rotation;
		obj.transform.localScale = Vector3.one;

		return obj.GetComponent<ParticleSystem>();
	}
}
