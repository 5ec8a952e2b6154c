/*
 * Drives a boiler from a ThermostatDial. Awake subscribes to the dial's TurnedOn, and that event
 * starts the looping boiler sound half a second later. While the dial is on, Update starts the
 * heat haze and reads the dial's HeatValue01. For values up to 1 it rotates the needle and scales
 * every burner's burn rate and strength by that value; otherwise it runs NeedleWobble.
 */
using System;
using System.Collections;
using UnityEngine;

public class Boiler : MonoBehaviour
{
    [SerializeField] private Transform _heatNeedle;
    [SerializeField] private float _needleZRotationRange = 90;
    [SerializeField] private ThermostatDial _thermostatDial;

    [SerializeField] private BreadTextureEffector[] _burners;
    [SerializeField] private float _burnRate;
    [SerializeField] private float _burnStrength;

    [SerializeField] private ParticleSystem _heatHaze;

    [SerializeField] private float _needleWobbleAmount = 1f;
    [SerializeField] private float _needleWobbleTime = 0.1f;
    private float _startNeedleZRotation;
    private float _needleWobbleT;
    private float _currentWobbleAmount;

    private void SetBurnersValues()
    {
        foreach (BreadTextureEffector burner in _burners)
        {
            // Linear in heat. At HeatValue01 0.25 a burner gets a quarter of _burnRate and of
            // _burnStrength.
            burner.burnRate = _burnRate * _thermostatDial.HeatValue01;
            burner.burnStrength = _burnStrength * _thermostatDial.HeatValue01;
        }
    }

    private void SetNeedleRotation()
    {
        // The rotation is an offset from the recorded start. For example, start z 10, range 90 and
        // heat 0.5 give z 55.
        var z = _startNeedleZRotation + _needleZRotationRange * _thermostatDial.HeatValue01;
        _heatNeedle.eulerAngles = new Vector3(_heatNeedle.eulerAngles.x, _heatNeedle.eulerAngles.y, z);
    }

    private void NeedleWobble()
    {
        // Eases the needle from 90 degrees past its start toward 90 plus the current wobble over
        // _needleWobbleTime seconds. It then picks a new random wobble between minus and plus
        // _needleWobbleAmount and starts over.
        if (_needleWobbleT < 1)
        {
            _needleWobbleT += Time.deltaTime / _needleWobbleTime;
            var z = _startNeedleZRotation + Mathf.Lerp(90, 90 + _currentWobbleAmount, _needleWobbleT);
            _heatNeedle.eulerAngles = new Vector3(_heatNeedle.eulerAngles.x, _heatNeedle.eulerAngles.y, z);
        }
        else
        {
            _needleWobbleT = 0;
            _currentWobbleAmount = UnityEngine.Random.Range(-_needleWobbleAmount, _needleWobbleAmount);
        }
    }

    private void Awake()
    {
        // Subscribing in Awake attaches the handler before the first frame, so a TurnOn from a
        // collision is heard.
        _thermostatDial.TurnedOn += OnThermostatTurnedOn;
    }

    private void OnThermostatTurnedOn(ThermostatDial thermostatDial)
    {

        StartCoroutine(StartBoilerRoutine());
    }

    private IEnumerator StartBoilerRoutine()
    {
        // The sound starts half a second after the dial turns on.
        yield return new WaitForSeconds(0.5f);
        {
            var audioService = GameServices.Get<IAudioService>();
            audioService.Play3DSoundAtPosition("BoilerLoop", this.transform.position, true);
        }
    }

    private void Start()
    {
        // The first wobble cycle uses the full amount. Later cycles are random.
        _currentWobbleAmount = _needleWobbleAmount;
        // Records the needle's scene rotation so all later angles are offsets from it.
        _startNeedleZRotation = _heatNeedle.eulerAngles.z;
    }

    private void Update()
    {

        if (_thermostatDial.IsThermostatOn)
        {
            if (!_heatHaze.isPlaying)
            {
                _heatHaze.Play();
            }
            if (_thermostatDial.HeatValue01 <= 1)
            {
                SetNeedleRotation();
                SetBurnersValues();
            }
            else
            {
                NeedleWobble();
            }
        }
    }
}
